/*
 * Builds and serves the random sequence of map segments for an endless level. LoadStaticMapRes
 * indexes the child objects of one root by level and MapType into MapDataObj, reading both from
 * names such as "3_2". That cache must be filled before GetMapList or AddNextRandMap is used. Each
 * AddNextRandMap call picks a difficulty level from how many segments have been produced so far,
 * draws a type from that level without repeats, and returns either one segment or a fork or bridge
 * pair. Reset clears the generation state between runs but keeps the loaded cache.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class MapLoadManger {
    /// <summary>
    /// 原始数据
    /// </summary>
    List<List<string>> MapLevelData;
    /// <summary>
    /// 程序加载数据缓存
    /// </summary>
    Dictionary<int, Dictionary<MapType, List<GameObject>>> MapDataObj;

    /// <summary>
    /// Number of segments produced since the last Reset. A value of 0 makes the next call produce
    /// the opening segment, and the count drives both the level schedule and the fork and bridge
    /// spacing.
    /// </summary>
    int Rand_MapIndex = 0;
    public int Rand_MapLevel = 0;
    MapType Rand_MapType = MapType.Normal;
    int Rand_MapNum = 0;//随机难度间隔
    //获取随机地图id
    List<int> Rand_MapIDList;
    /// <summary>
    /// Types of the current level that have not been drawn yet. It is refilled from MapDataObj when
    /// it runs empty or when the level changes.
    /// </summary>
    List<MapType> Rand_MapTypeList; 

    private static MapLoadManger _Instance = null;
    private MapLoadManger() {
    }

    /// <summary>
    /// The instance is created on the first call and shared after that. The private constructor
    /// leaves every field at its default, so MapDataObj stays null until LoadStaticMapRes runs.
    /// </summary>
    public static MapLoadManger GetInstance() {
        if(_Instance == null)
        {
            _Instance = new MapLoadManger();
        }
        return _Instance;
    }

    private void LoadStaticMapData()
    {        
        MapLevelData = new List<List<string>>();
      
        // The folder is read at run time. When it is absent, MapLevelData stays an empty list.
        string path = Application.dataPath + "/EditorMapData/";
        if (Directory.Exists(path))
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            FileInfo[] fileArray = dirInfo.GetFiles("*",SearchOption.AllDirectories);

            for (int i = 0; i < fileArray.Length; i++) {
                // Unity writes a .meta companion next to each asset, and those files are not map
                // data.
                if (fileArray[i].Name.EndsWith(".meta"))
                    continue;
                string fileData = StaticDataManger.ReadDataWithStrData(fileArray[i].FullName);
                List<string> StrList = StaticDataManger.splitByStr(fileData, ",");
                MapLevelData.Add(StrList);
            }
        }
    }
    /// <summary>
    /// 加载静态地图资源
    /// </summary>
    /// <param name="AllMapList"></param>
    public void LoadStaticMapRes(GameObject AllMapList)
    {
        // Each call replaces the cache, so loading a second root drops the first root's entries.
        MapDataObj = new Dictionary<int, Dictionary<MapType, List<GameObject>>>();

        for (int i = 0; i < AllMapList.transform.childCount; i++) {
            Transform child = AllMapList.transform.GetChild(i);
            // A name such as "3_2" gives level 3 and type (MapType)2. A name with no underscore,
            // such as "0", gives level 0 and type Normal. int.Parse throws FormatException on a
            // non-numeric part.
            string[] nameParts = child.name.Split('_');
            int mapLevel = int.Parse(nameParts[0]);
            MapType mapType = MapType.Normal;
            if (nameParts.Length > 1) {
                mapType = (MapType)int.Parse(nameParts[1]);
            }

            Dictionary<MapType, List<GameObject>> TypeMap;
            if (!MapDataObj.TryGetValue(mapLevel, out TypeMap)) {
                TypeMap = new Dictionary<MapType, List<GameObject>>();
                MapDataObj.Add(mapLevel, TypeMap);
            }

            List<GameObject> MapList;
            if (!TypeMap.TryGetValue(mapType, out MapList)) {
                MapList = new List<GameObject>();
                TypeMap.Add(mapType, MapList);
            }
            MapList.Add(child.gameObject);

            MapControl control = child.GetComponent<MapControl>();
            control.mapType = mapType;
            control.mapLevel = mapLevel;
            // The object's position in its list, which matches the id AddNextRandMap picks for it.
            control.mapIndex = MapList.Count - 1;
            // Every segment is registered with GameManger.M_Instance, so that instance must exist
            // before loading.
            GameManger.M_Instance.AddCycleObject(control);
        }
    }

    /// <summary>
    /// Returns generation to its opening state, so the next AddNextRandMap call starts again from
    /// level 0. MapDataObj and TempUserObj are kept.
    /// </summary>
    public void Reset() {
        Rand_MapIndex = 0;
        Rand_MapLevel = 0;
        Rand_MapType = MapType.Normal;
        Rand_MapNum = 0;
        if (Rand_MapIDList != null) {
            Rand_MapIDList.Clear();
        }
        if (Rand_MapTypeList != null) {
            Rand_MapTypeList.Clear();
        }
        LastBridgeIndex = 0;
        LastForksIndex = 0;
    }

    /// <summary>
    /// 加载地图
    /// </summary>
    /// <param name="mapType"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<GameObject> GetMapList(MapType mapType, int level) 
    {
        // Returns the cached list itself rather than a copy, or null when the level or type is
        // absent.
        Dictionary<MapType, List<GameObject>> TypeMap = null;
        if (MapDataObj.TryGetValue(level, out TypeMap)) {
            List<GameObject> MapList = null;
            if (TypeMap.TryGetValue(mapType, out MapList)) {
                return MapList;
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup, but at Rand_MapLevel, the level the random generator is currently drawing from.
    /// </summary>
    public List<GameObject> GetMapList(MapType mapType) {
        Dictionary<MapType, List<GameObject>> TypeMap = null;
        if (MapDataObj.TryGetValue(Rand_MapLevel, out TypeMap)) {
            List<GameObject> MapList = null;
            if (TypeMap.TryGetValue(mapType, out MapList)) {
                return MapList;
            }
        }
        return null;
    }


    /// <summary>
    /// Result list reused by every AddNextRandMap call and cleared at its start, so callers must
    /// copy its contents before calling again.
    /// </summary>
    List<GameObject> TempUserObj;
    /// <summary>
    /// Values of Rand_MapIndex at the time the last bridge pair and the last accepted fork type
    /// were chosen.
    /// </summary>
    int LastBridgeIndex = 0;
    int LastForksIndex = 0;
    /// <summary>
    /// MapDataObj must hold level 0 with type Normal, and levels 1 to 5 with at least one type
    /// each, or the dictionary indexers throw KeyNotFoundException.
    /// </summary>
    public List<GameObject> AddNextRandMap(int curMapId)
    {
        if (TempUserObj == null) {
            TempUserObj = new List<GameObject>();
        }
        if (Rand_MapIDList == null) {
            Rand_MapIDList = new List<int>();
        }
        if (Rand_MapTypeList == null) {
            Rand_MapTypeList = new List<MapType>();
        }
        TempUserObj.Clear();

        //生成首图
        if (Rand_MapIndex == 0) {
            // The first segment always comes from level 0, type Normal, with every id of that list
            // made available.
            Rand_MapType = MapType.Normal;
            Rand_MapLevel = 0;
            Rand_MapIDList.Clear();
            List<GameObject> Rand_MapList = MapDataObj[Rand_MapLevel][Rand_MapType];
            for (int i = 0; i < Rand_MapList.Count; i++) {
                Rand_MapIDList.Add(i);
            }
        }
        else {
            int _mapLevel = 1;
            // Map 30002 moves through the levels more slowly. For example, with 11 segments
            // already made, map 30002 uses level 2 while any other map uses level 3.
            if (curMapId == 30002) {
                if (Rand_MapIndex >= 1 && Rand_MapIndex <= 10) {
                    _mapLevel = 1;
                }
                else if (Rand_MapIndex >= 11 && Rand_MapIndex <= 30) {
                    _mapLevel = 2;
                }
                else if (Rand_MapIndex >= 31 && Rand_MapIndex <= 60) {
                    _mapLevel = 3;
                }
                else if (Rand_MapIndex >= 61 && Rand_MapIndex <= 100) {
                    _mapLevel = 4;
                }
                else {
                    _mapLevel = 5;
                }
            }
            else {
                if (Rand_MapIndex >= 1 && Rand_MapIndex <= 5) {
                    _mapLevel = 1;
                }
                else if (Rand_MapIndex >= 6 && Rand_MapIndex <= 10) {
                    _mapLevel = 2;
                }
                else if (Rand_MapIndex >= 11 && Rand_MapIndex <= 20) {
                    _mapLevel = 3;
                }
                else if (Rand_MapIndex >= 21 && Rand_MapIndex <= 30) {
                    _mapLevel = 4;
                }
                else {
                    _mapLevel = 5;
                }
            }
            while (true) {
                // A level change refills the type list and empties the id list, which forces a new
                // type draw below. Right after the opening segment, Rand_MapLevel is 0 and
                // _mapLevel is 1, so level 1's types are loaded.
                if (Rand_MapLevel != _mapLevel || Rand_MapTypeList.Count == 0) {
                    Rand_MapTypeList.Clear();
                    Dictionary<MapType, List<GameObject>>.KeyCollection Typekeys = MapDataObj[_mapLevel].Keys;
                    foreach(MapType _type in Typekeys)
                    {
                        Rand_MapTypeList.Add(_type);
                    }
                    Rand_MapLevel = _mapLevel;
                    Rand_MapIDList.Clear();
                }
                if (Rand_MapIDList.Count <= 0) {
                    // The drawn type is removed, so every type of the level is used once before
                    // the list refills.
                    int typeIndex = StaticDataManger.getRandomNum(0, Rand_MapTypeList.Count);
                    Rand_MapType = Rand_MapTypeList[typeIndex];
                    Rand_MapTypeList.RemoveAt(typeIndex);
                    //10个不出三岔路
                    if (Rand_MapType == MapType.Forks) {
                        // A rejected fork loops back to draw another type, and it is not seen
                        // again until the type list refills. Because LastForksIndex starts at 0,
                        // forks can appear only once Rand_MapIndex reaches 11. For example,
                        // LastForksIndex 15 and Rand_MapIndex 26 give a gap of 11, so the fork is
                        // accepted.
                        if (Rand_MapIndex - LastForksIndex <= 10) {
                            continue;
                        }
                        else {
                            LastForksIndex = Rand_MapIndex;
                        }
                    }
                    // A bridge that would come fewer than 10 segments after the last bridge is
                    // thrown away in the same way.
                    if (Rand_MapType == MapType.Brigde && Rand_MapIndex + 1 - LastBridgeIndex < 10) {
                        continue;
                    }
                    // The ids of the chosen type are reused without repeats until all are used,
                    // and then another type is drawn. Forks and bridges use one pair, then
                    // another type is drawn.
                    Rand_MapIDList.Clear();
                    List<GameObject> Rand_MapList = MapDataObj[Rand_MapLevel][Rand_MapType];
                    for (int i = 0; i < Rand_MapList.Count; i++) {
                        Rand_MapIDList.Add(i);
                    }
                }
                break;
            }
        }

        // The count is raised before the pick, so the bridge test below sees the value that the
        // rejection test above checked as Rand_MapIndex + 1.
        Rand_MapIndex++;
        List<GameObject> Rand_MapD = MapDataObj[Rand_MapLevel][Rand_MapType];
        if (Rand_MapType == MapType.Forks) {
            // Fork segments come in pairs: ids 2k and 2k+1 are used together. For example, with 6
            // ids, RandLoad 0 to 2 picks pair (0,1), (2,3) or (4,5). The id list is then cleared, so
            // the next segment draws a type again.
            int RandLoad = StaticDataManger.getRandomNum(0, Rand_MapIDList.Count/2);
            TempUserObj.Add(Rand_MapD[Rand_MapIDList[RandLoad*2]]);
            TempUserObj.Add(Rand_MapD[Rand_MapIDList[RandLoad*2 + 1]]);
            Rand_MapIDList.Clear();
        }
        else if(Rand_MapType == MapType.Brigde && 
            Rand_MapIndex - LastBridgeIndex >= 10)//10个才出现桥
        {
            // The rejection step above already ensures a gap of at least 10 whenever a bridge type
            // was just drawn. Recording LastBridgeIndex here starts the next gap.
            int RandLoad = StaticDataManger.getRandomNum(0, Rand_MapIDList.Count / 2);
            TempUserObj.Add(Rand_MapD[Rand_MapIDList[RandLoad * 2]]);
            TempUserObj.Add(Rand_MapD[Rand_MapIDList[RandLoad * 2 + 1]]);
            Rand_MapIDList.Clear();
            LastBridgeIndex = Rand_MapIndex;
        }
        else {
            // Plain segments are taken without replacement. With 4 ids, a type yields 4 different
            // segments over 4 calls before a new type is drawn.
            int RandLoad = StaticDataManger.getRandomNum(0, Rand_MapIDList.Count);
            TempUserObj.Add(Rand_MapD[Rand_MapIDList[RandLoad]]);
            Rand_MapIDList.RemoveAt(RandLoad);
        }
        return TempUserObj;
    }

}
