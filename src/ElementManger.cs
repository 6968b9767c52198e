/*
 * Pools and places the visual pieces of a vertical map, loaded through Resources: UI prefabs,
 * effects, background cells, floor numbers, props and characters. Idle objects wait in
 * AllElementDIC, one list per object name. The getElement overloads take an object from there or
 * instantiate a new one, and RemoveElement puts an object back and deactivates it. Objects in use
 * for one map segment are tracked per MapControl GUID in MapElementDIC, so RemoveMapElement can
 * return a whole segment at once. AddMapElement is a coroutine that rebuilds a segment: blanks,
 * background strip, floor number, cell images, then random props and characters on free cells,
 * with separate rules for maps 30001 and 30002. Init fills the pool ahead of time (otherwise
 * getElement instantiates on demand), GetInstance gives the shared instance, and Reset restarts
 * the per-run spawn spacing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain class, not a component, so a MonoBehaviour has to start the AddMapElement coroutine with
/// StartCoroutine.
/// </summary>
public class ElementManger
{
	/// <summary>
	/// Idle pool mapping object name to inactive instances. getElement takes from the front of a
	/// list and RemoveElement adds at the back, so the object returned earliest is reused first.
	/// Keys are GameObject names, which is why every new instance is renamed to its prefab or
	/// resource name.
	/// </summary>
	private Dictionary<string, List<GameObject>> AllElementDIC;
	/// <summary>
	/// Objects currently shown for each map segment, keyed by MapControl GUID. getMapCycleList
	/// fills it and RemoveMapElement empties it back into AllElementDIC.
	/// </summary>
	private Dictionary<Guid, List<GameObject>> MapElementDIC;

	private int ShowGrilIndex;
	private int ShowGrilNum;
	private int Show50GrilIndex;
	/// <summary>
	/// Floor of the last thief spawn on map 30001; a new one needs at least 30 floors above it. It
	/// starts at 0 after Reset, so the first thief can appear from floor 30.
	/// </summary>
	private int Show30GrilIndex;
	private int Show10GrilIndex;
	/// <summary>
	/// Floor of the last scare-girl spawn. The single spawn and the group spawn share it: the
	/// single spawn needs a gap of 10 floors and the group needs a gap of 30.
	/// </summary>
	private int ShowScareGirlIndex;
	private int ShowElevatorIndex;

	/// <summary>
	/// Window sprites per open map id for normal segments. Element 0 is the default pane, and the
	/// other elements are alternates picked at random for some full windows.
	/// </summary>
	public Dictionary<int,Sprite[]> MapWinSprite;

	/// <summary>
	/// Same layout as MapWinSprite, used for GongDi segments and loaded from each map's GongDi
	/// folder.
	/// </summary>
	public Dictionary<int,Sprite[]> MapGDSprite;

	/// <summary>
	/// Safes spawned on each safe floor of map 30002, keyed by floor number. The same list object
	/// is cleared and refilled when that floor is rebuilt, and GetSafeBoxList hands out this
	/// dictionary itself.
	/// </summary>
	public Dictionary<int, List<GameObject>> m_safeBoxList;

	/// <summary>
	/// Floor threshold for map 30001. Below it the optional wall props are added; above it the
	/// filler walls draw from the higher id range.
	/// </summary>
	private int switchLayer = 200;

	/// <summary>
	/// Shared instance, created lazily by GetInstance. The constructor stays public, so a separate
	/// instance with its own pools can still be made.
	/// </summary>
	private static ElementManger M_Instance = null;

	/// <summary>
	/// Loads both window sprite sets for every map whose isopen is 1 at construction time. A map
	/// opened later gets no entry, and AddMapElement indexes these dictionaries directly, so
	/// building that map throws KeyNotFoundException. A repeated map id makes Dictionary.Add throw.
	/// </summary>
	public ElementManger()
	{
        AllElementDIC = new Dictionary<string, List<GameObject>>(); ;
        MapElementDIC = new Dictionary<Guid, List<GameObject>>();
		MapWinSprite = new Dictionary<int, Sprite[]>();
		MapGDSprite = new Dictionary<int, Sprite[]>();
		m_safeBoxList = new Dictionary<int, List<GameObject>>();

        for (int i = 0; i < MapInfo.allMapInfo.Count; i++)
        {
            if (MapInfo.allMapInfo[i].isopen == 1)
            {
                // Sprites are read from ElementSprite/<id>/Normal and ElementSprite/<id>/GongDi.
                // Index 0 of the returned array becomes the default pane.
                Sprite[] normalSprites = Resources.LoadAll<Sprite>("ElementSprite/" + MapInfo.allMapInfo[i].id.ToString() + "/Normal");
                MapWinSprite.Add(MapInfo.allMapInfo[i].id, normalSprites);
                Sprite[] gongDiSprites = Resources.LoadAll<Sprite>("ElementSprite/" + MapInfo.allMapInfo[i].id.ToString() + "/GongDi");
                MapGDSprite.Add(MapInfo.allMapInfo[i].id, gongDiSprites);
            }
        }
    }

    public static ElementManger GetInstance()
    {
        // The first call also pays for loading every open map's sprite folders in the constructor.
        if (ElementManger.M_Instance == null)
        {
            ElementManger.M_Instance = new ElementManger();
        }
        return ElementManger.M_Instance;
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    public void Reset()
    {
        // Restarts the spawn spacing so the floor-gap rules count from floor 0 again, and forgets
        // the recorded safes. Pooled objects are left as they are.
        ShowGrilIndex = 0;
        ShowGrilNum = 0;
        ShowElevatorIndex = 0;
        Show50GrilIndex = 0;
        Show30GrilIndex = 0;
        Show10GrilIndex = 0;
        ShowScareGirlIndex = 0;
        m_safeBoxList.Clear();
    }

    public void Init()
    {
        // 预加载部分Obj
        Resources.LoadAll("EffPrefab");
        Resources.LoadAll("Music");
        Resources.LoadAll("UIPrefab");
        Resources.LoadAll("RolePrefab");

        List<MapInfo> openMapInfos = MapInfo.GetOpenMapInfos();
        // 加载地图特殊物体
        for (int i = 0; i < openMapInfos.Count; i++)
        {
            // For each open map, inactive copies are pre-made and named exactly like the keys that
            // getMapElement looks up, so the first builds reuse them instead of instantiating.
            int mapId = openMapInfos[i].id;
            //背景图片
            List<GameObject> bgCyclist = getCyclist("BG_" + mapId);
            // The counts are fixed per kind of object. If a build needs more, getElement
            // instantiates extras, and RemoveElement keeps them pooled afterwards.
            for (int j = 0; j < 300; j++)
            {
                GameObject bgFGameObject = Resources.Load("ElementPrefab/" + mapId + "/BG_" + mapId) as GameObject;
                GameObject bgGameObject = GameObject.Instantiate(bgFGameObject);
                bgGameObject.name = "BG_" + mapId;
                bgGameObject.transform.SetParent(GameManger.M_Instance.MapBGTran);
                bgGameObject.transform.localScale = Vector3.one;
                bgGameObject.SetActive(false);
                bgCyclist.Add(bgGameObject);
            }

            //关卡背景图片
            List<GameObject> levelBgCyclist = getCyclist("LevelBG_" + mapId);
            // Six level strips per map, one per segment that shows a floor strip.
            for (int j = 0; j < 6; j++)
            {
                GameObject levelBgFGameObject = Resources.Load("ElementPrefab/" + mapId + "/LevelBG_" + mapId) as GameObject;
                GameObject levelBgGameObject = GameObject.Instantiate(levelBgFGameObject);
                levelBgGameObject.name = "LevelBG_" + mapId;
                levelBgGameObject.transform.SetParent(GameManger.M_Instance.MapBGTran);
                levelBgGameObject.transform.localScale = Vector3.one;
                levelBgGameObject.SetActive(false);
                levelBgCyclist.Add(levelBgGameObject);
            }

            //保险箱层特殊背景图片
            if (openMapInfos[i].id == 30002)
            {
                List<GameObject> safeBoxBgCyclist = getCyclist("SafeBG_" + mapId);
                for (int j = 0; j < 3; j++)
                {
                    GameObject safeBoxBgFGameObject = Resources.Load("ElementPrefab/" + mapId + "/SafeBG_" + mapId) as GameObject;
                    GameObject safeBoxBgGameObject = GameObject.Instantiate(safeBoxBgFGameObject);
                    safeBoxBgGameObject.name = "SafeBG_" + mapId;
                    safeBoxBgGameObject.transform.SetParent(GameManger.M_Instance.MapBGTran);
                    safeBoxBgGameObject.transform.localScale = Vector3.one;
                    safeBoxBgGameObject.SetActive(false);
                    safeBoxBgCyclist.Add(safeBoxBgGameObject);
                }
            }
        }
        // The pre-made floor numbers live under MapElementTran. getElement sets a parent only on
        // new instances, so these copies keep that parent when reused, even though AddMapElement
        // passes MapFloorNumTran.
        List<GameObject> SpriteNumCyclist = getCyclist("SpriteNum");
        for (int j = 0; j < 12; j++)
        {
            GameObject spriteFGameObject = Resources.Load("UIPrefab/SpriteNum") as GameObject;
            GameObject spriteGameObject = GameObject.Instantiate(spriteFGameObject);
            spriteGameObject.name = "SpriteNum";
            spriteGameObject.transform.SetParent(GameManger.M_Instance.MapElementTran);
            spriteGameObject.transform.localScale = Vector3.one;
            spriteGameObject.SetActive(false);
            SpriteNumCyclist.Add(spriteGameObject);
        }
        // Blank covers go under MapBlankTran, the same parent that AddMapElement asks for.
        List<GameObject> BlankImageCyclist = getCyclist("BlankImage");
        for (int j = 0; j < 90; j++)
        {
            GameObject blackImgFGameObject = Resources.Load("UIPrefab/BlankImage") as GameObject;
            GameObject blackImgGameObject = GameObject.Instantiate(blackImgFGameObject);
            blackImgGameObject.name = "BlankImage";
            blackImgGameObject.transform.SetParent(GameManger.M_Instance.MapBlankTran);
            blackImgGameObject.transform.localScale = Vector3.one;
            blackImgGameObject.SetActive(false);
            BlankImageCyclist.Add(blackImgGameObject);
        }
    }

    /// <summary>
    /// 获取UI元素
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public GameObject getElement(GameObject prefab , Transform parent , Vector3 pos , bool isWorldPos = true)
    {
        // Pool lookup by prefab.name, so the prefab's name has to equal the name its instances
        // carry. An empty or missing list falls through to Instantiate.
        GameObject tempElement = null;
        List<GameObject> tempList = null;
        if (AllElementDIC.TryGetValue(prefab.name, out tempList) && tempList.Count > 0)
        {
            tempElement = tempList[0];
            tempList.RemoveAt(0);
        }
        // Only a new instance gets parent and name here. A reused object keeps the parent it had
        // when it was returned.
        if (tempElement == null)
        {
            tempElement = GameObject.Instantiate(prefab);
            tempElement.name = prefab.name;
            tempElement.transform.SetParent(parent);
        }
        // In this overload, scale is reset to one for reused objects as well as new ones.
        tempElement.transform.localScale = Vector3.one;
        if (isWorldPos)
        {
            tempElement.transform.position = pos;
        }
        else
        {
            tempElement.transform.localPosition = pos;
        }
        
        tempElement.SetActive(true);
        return tempElement;
    }

    /// <summary>
    /// These shortcuts only choose the Resources folder: UIPrefab, EffPrefab, or the per-map
    /// ElementPrefab/&lt;mapid&gt;/. The pool key is the bare element name, so the same name in two
    /// folders shares one pool list.
    /// </summary>
    public GameObject getElement(string elementName, Transform parent, Vector3 pos, bool isWorldPos = true)
    {
        return getElement("UIPrefab/", elementName, parent, pos, isWorldPos);
    }

    public GameObject getEffElement(string elementName, Transform parent, Vector3 pos, bool isWorldPos = true)
    {
        return getElement("EffPrefab/", elementName, parent, pos, isWorldPos);
    }

    public GameObject getMapElement(int mapid, string elementName, Transform parent, Vector3 pos, bool isWorldPos = true)
    {
        // For example, mapid 30002 and Safe_Explosive load ElementPrefab/30002/Safe_Explosive.
        return getElement("ElementPrefab/" + mapid.ToString() + "/", elementName, parent, pos, isWorldPos);
    }

    /// <summary>
	/// 获取UI元素
	/// </summary>
	/// <returns>The element.</returns>
	/// <param name="elementName">Element name.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="pos">Position.</param>
	public GameObject getElement(string path, string elementName, Transform parent, Vector3 pos, bool isWorldPos = true)
    {
        // The pool key is elementName alone. Unlike the prefab overload, this one resets scale
        // only for new instances, so a reused object keeps the scale it was given while in use.
        GameObject tempObj = null;
        List<GameObject> tempList = null;
        if (AllElementDIC.TryGetValue(elementName, out tempList) && tempList.Count > 0)
        {
            tempObj = tempList[0];
            tempList.RemoveAt(0);
        }
        if (tempObj == null)
        {
            // A missing resource makes Resources.Load return null, which Instantiate rejects.
            tempObj = GameObject.Instantiate(Resources.Load(path + elementName)) as GameObject;
            tempObj.name = elementName;
            tempObj.transform.SetParent(parent);
            tempObj.transform.localScale = Vector3.one;
        }
        if (isWorldPos)
        {
            tempObj.transform.position = pos;
        }
        else
        {
            tempObj.transform.localPosition = pos;
        }
        
        tempObj.SetActive(true);
        // Re-enables a root BoxCollider that an earlier use switched off. Child colliders are left
        // as they were, which is why AddMapElement sets some of them itself.
        BoxCollider tempCollider = tempObj.GetComponent<BoxCollider>();
        if (tempCollider != null && !tempCollider.enabled)
        {
            tempCollider.enabled = true;
        }
        return tempObj;
    }

    /// <summary>
    /// 获取循环池
    /// </summary>
    /// <param name="elementName"></param>
    /// <returns></returns>
    private List<GameObject> getCyclist(string elementName)
    {
        // Get-or-create. Init uses it so that pre-made copies land in the same list that
        // getElement reads.
        List<GameObject> tempList = null;
        if (!AllElementDIC.TryGetValue(elementName, out tempList))
        {
            tempList = new List<GameObject>();
            AllElementDIC.Add(elementName, tempList);
        }
        return tempList;
    }

    /// <summary>
    /// 移除UI元素
    /// </summary>
    /// <param name="elementObj"></param>
    public void RemoveElement(GameObject elementObj)
    {
        // The pool key is the object's current name, so a renamed object goes into a different
        // list. Any name containing StudentGirl is folded to StudentGirl so its variants share one
        // list. Each object must be returned only once, because nothing checks whether it is
        // already pooled, and a second entry would hand the same instance out twice.
        List<GameObject> tempList = null;
        if (elementObj.name.Contains("StudentGirl"))
        {
            elementObj.name = "StudentGirl";
        }
        if (!AllElementDIC.TryGetValue(elementObj.name, out tempList))
        {
            tempList = new List<GameObject>();
            AllElementDIC.Add(elementObj.name, tempList);
        }
        tempList.Add(elementObj);
        // Deactivated after it is queued; getElement reactivates it on reuse.
        elementObj.SetActive(false);
    }

    /// <summary>
    /// Places ElementName on a random free cell of WinList. Cells before changIndex count as used:
    /// the pick is drawn with changIndex as the lower bound, moved to index 0, and changIndex grows
    /// by one, so the used block stays at the front. Example: [A,B,C,D] with changIndex 1 and pick
    /// 3 gives [D,A,B,C] and changIndex 2. The object goes into CycleList so that RemoveMapElement
    /// returns it later.
    /// </summary>
    private GameObject GetRandomElement(string path, string ElementName, MapControl tempControl, Vector3 LookPostion, ref Transform showTran, ref List<MapBGInfo> WinList, ref int changIndex, ref List<GameObject> CycleList)
    {
        int pickIndex = StaticDataManger.getRandomNum(changIndex, WinList.Count);
        MapBGInfo tempBG = WinList[pickIndex];
        // Local position = grid position of the cell + segment offset + LookPostion.
        Vector3 tempPostion = MapConfig.getWorldPos(tempBG.unitPos) + tempControl.transform.localPosition + LookPostion;
        GameObject tempGO = getElement(path, ElementName, showTran, tempPostion, false);
        CycleList.Add(tempGO);
        WinList.RemoveAt(pickIndex);
        WinList.Insert(0, tempBG);
        changIndex++;
        return tempGO;
    }

    /// <summary>
    /// Same front-block bookkeeping as GetRandomElement, but it only reserves the cell and returns
    /// it, leaving the caller to place things there.
    /// </summary>
    private MapBGInfo GetRandomCell(ref List<MapBGInfo> WinList, ref int changIndex)
    {
        int pickIndex = StaticDataManger.getRandomNum(changIndex, WinList.Count);
        MapBGInfo tempBG = WinList[pickIndex];
        WinList.RemoveAt(pickIndex);
        WinList.Insert(0, tempBG);
        changIndex++;
        return tempBG;
    }

    /// <summary>
    /// 根据地图信息生成地图
    /// </summary>
    /// <returns>The map element.</returns>
    public IEnumerator AddMapElement(MapControl mapControl , bool needShuzi)
    {
        // Returns this segment's previous objects to the pool first, so rebuilding the same
        // MapControl does not stack a second set of objects.
        RemoveMapElement(mapControl);
        int curmapid = PlayDataManger.GetInst().GetCurMapId();
        // Indexing by the current map id throws if that map was not open when the manager was
        // constructed.
        Sprite[] winSprites = mapControl.mapType == MapType.GongDi ? this.MapGDSprite[curmapid] : this.MapWinSprite[curmapid];
        // A fresh list for this GUID, because RemoveMapElement has just dropped the old one. Every
        // object placed below is added to it.
        List<GameObject> tempMapCycleObjList = getMapCycleList(mapControl);
        // tempMapWinList holds full cells above the bottom row, used for props. tempWinImgList
        // holds full cell images that may get an alternate sprite. firstFloorUnitList holds full
        // bottom-row cells. tempHeiBanList, with its row and index trackers, collects cells whose
        // right neighbour is also full.
        List<MapBGInfo> tempMapWinList = new List<MapBGInfo>();
        List<Image> tempWinImgList = new List<Image>();
        List<MapBGInfo> firstFloorUnitList = new List<MapBGInfo>();
        List<MapBGInfo> tempHeiBanList = new List<MapBGInfo>();
        Vector2 tempHeiBanPos = new Vector2(-1, -1);
        int tempHeiBanIndex = -1;
        //  先刷空白位置
        // 等一帧再开始
        yield return new WaitForFixedUpdate();
        // Floor number from the segment height, truncated. A segment 3.7 cell heights up gives
        // floor 3, and any y below one cell height gives 0, which skips the strip and the floor
        // number.
        int MapHigh = (int)(mapControl.transform.localPosition.y / MapConfig.CellSpaceY);
        // Skins unlocked for this map and floor. The skin picks below index this list, so an empty
        // list makes them throw.
        List<int> openGirlId = AchievementInfo.GetLevelOpenGirl(PlayDataManger.GetInst().m_curMapId, MapHigh);
        
        for (int i = 0; i < mapControl.BlankList.Count; i++)
        {
            // Every blank spot gets a BlankImage 4 units larger per axis than the spot; a 100x50
            // spot gets a 104x54 cover.
            RectTransform blankSpot = mapControl.BlankList[i];
            Vector3 tempPostion = mapControl.transform.localPosition + blankSpot.localPosition;
            RectTransform blankImg = getElement("BlankImage", GameManger.M_Instance.MapBlankTran, tempPostion, false).GetComponent<RectTransform>();
            blankImg.sizeDelta = blankSpot.sizeDelta + new Vector2(4, 4);
            tempMapCycleObjList.Add(blankImg.gameObject);
        }
        bool isSafeLevel = false;
        int safeGenGold = 0;

        if (MapHigh > 0)
        {
            // Floors above 0 get a strip at the bottom row, raised 41.5 units, as wide as the
            // first floor and one cell high.
            Transform BGTran = null;
            // The safe floors of map 30002 are every 200 floors from 100 to 1500, eight floors in
            // all.
            if (curmapid == 30002 && (MapHigh == 100 || MapHigh == 300 || MapHigh == 500 || MapHigh == 700 || MapHigh == 900 || MapHigh == 1100 || MapHigh == 1300 || MapHigh == 1500))
            {
                Vector3 bgPos = mapControl.FirstFloor.localPosition + new Vector3(0, 41.5f, 0);
                GameObject safeBoxObj = getMapElement(curmapid, "SafeBG_" + curmapid, GameManger.M_Instance.MapBGTran, bgPos + mapControl.transform.localPosition , false);
                tempMapCycleObjList.Add(safeBoxObj);
                safeBoxObj.GetComponent<RectTransform>().sizeDelta = new Vector2(mapControl.FirstFloor.sizeDelta.x, MapConfig.CellSpaceY);
                BGTran = safeBoxObj.transform;
                isSafeLevel = true;
                // safeGenGold selects the safe set built later. Below 6 gives one small safe.
                // Below 16 gives one big safe and maybe one small. Below 25 gives one small and up
                // to two big. Below 50 gives two small and up to two big. Example: a value of 12
                // on floor 300 yields the big-plus-small set.
                if (MapHigh == 100)
                {
                    safeGenGold = StaticDataManger.getRandomNum(1, 6);
                }
                else if (MapHigh == 300)
                {
                    safeGenGold = StaticDataManger.getRandomNum(5, 16);
                }
                else if (MapHigh == 500)
                {
                    safeGenGold = StaticDataManger.getRandomNum(15, 31);
                }
                else
                {
                    safeGenGold = StaticDataManger.getRandomNum(20, 31);
                }
            }
            else
            {
                Vector3 bgPos = mapControl.FirstFloor.localPosition + new Vector3(0, 41.5f, 0);
                GameObject levelBGObj = getMapElement(curmapid, "LevelBG_" + curmapid, GameManger.M_Instance.MapBGTran, bgPos + mapControl.transform.localPosition, false);
                tempMapCycleObjList.Add(levelBGObj);
                levelBGObj.GetComponent<RectTransform>().sizeDelta = new Vector2(mapControl.FirstFloor.sizeDelta.x, MapConfig.CellSpaceY);
                BGTran = levelBGObj.transform;
            }
            if (needShuzi)
            {
                // The floor number sits at the left edge of the strip, half the floor width left
                // of the strip's position.
                Vector3 floorPos = BGTran.localPosition - new Vector3(mapControl.FirstFloor.sizeDelta.x * 0.5f, 0, 0);
                GameObject spriteNumObj = getElement("SpriteNum", GameManger.M_Instance.MapFloorNumTran, floorPos, false);
                UISpriteNum floorNum = spriteNumObj.GetComponent<UISpriteNum>();
                floorNum.setNumString(MapHigh);
                tempMapCycleObjList.Add(spriteNumObj);
            }
        }
        // 1 when the segment runs left to right, -1 otherwise.
        int MapMoveDir = (mapControl.FirstFloor.localPosition.x < mapControl.EndFloor.localPosition.x) ? 1 : -1;
        // Offset that turns grid positions into segment coordinates: the first-floor position
        // lowered by half a frame height. Forks segments also shift it by half the floor width
        // against the run direction; width 600 with direction 1 moves it 300 to the left.
        Vector3 LookPostion = mapControl.FirstFloor.localPosition - new Vector3(0, MapConfig.FrameHeight / 2f, 0);
        if (mapControl.mapType == MapType.Forks)
        {
            LookPostion = mapControl.FirstFloor.localPosition - new Vector3(mapControl.FirstFloor.sizeDelta.x / 2f * MapMoveDir, MapConfig.FrameHeight / 2f, 0);
        }
        for (int i = 0; i < mapControl.BGInfoList.Count; i++)
        {
            // A cell with dir_accmt.y equal to 1 is a full window. On segments above y 0,
            // bottom-row cells get no image, and their full cells become first-floor slots.
            MapBGInfo tempBG = mapControl.BGInfoList[i];
            //  判断首层
            if (tempBG.unitPos.y == 0 && mapControl.transform.localPosition.y > 0)
            {
                if (tempBG.dir_accmt.y == 1)
                {
                    firstFloorUnitList.Add(tempBG);
                }
                continue;
            }
            Vector3 tempPostion = MapConfig.getWorldPos(tempBG.unitPos) + mapControl.transform.localPosition + LookPostion;
            // Every remaining cell gets a pooled BG image. dir_accmt.x sets its fill origin and
            // dir_accmt.y its fill amount, and it starts with the default sprite at native size.
            Image tempImg = getMapElement(curmapid, "BG_" + curmapid, GameManger.M_Instance.MapBGTran, tempPostion, false).GetComponent<Image>();
            tempImg.fillOrigin = (int)tempBG.dir_accmt.x;
            tempImg.fillAmount = tempBG.dir_accmt.y;
            // Only fully filled images can later get an alternate sprite.
            if (tempImg.fillAmount == 1)
            {
                tempWinImgList.Add(tempImg);
            }
            tempImg.overrideSprite = winSprites[0];
            tempImg.SetNativeSize();
            tempMapCycleObjList.Add(tempImg.gameObject);
            // Bottom-row cells reach this point only on a segment at y 0 or below; they get an
            // image but no props.
            if (tempBG.unitPos.y == 0)
            {
                continue;
            }
            if (tempBG.dir_accmt.y == 1)
            {
                tempMapWinList.Add(tempBG);
            }
            // Keeps in tempHeiBanList the cells whose right neighbour is also full, comparing
            // cells in list order. A full cell at x+1 from the last kept one is added; any other
            // full cell replaces the last kept one. At a row change, the last kept cell (the end
            // of the previous run) is dropped. Example on one row with full cells at x 0, 1, 2 and
            // 5: 0, 1 and 2 are added, 5 replaces 2, and the row change drops 5, leaving 0 and 1.
            if (tempBG.unitPos.y != tempHeiBanPos.y || tempHeiBanIndex == -1)
            {
                tempHeiBanPos = tempBG.unitPos;
                if (tempHeiBanIndex >= 0)
                {
                    MapBGInfo tempHeiBanBG = tempHeiBanList[tempHeiBanIndex];
                    if (tempHeiBanBG.unitPos.y != tempHeiBanPos.y)
                    {
                        tempHeiBanList.RemoveAt(tempHeiBanList.Count - 1);
                    }
                }
                if (tempBG.dir_accmt.y == 1)
                {
                    tempHeiBanIndex = tempHeiBanList.Count;
                    tempHeiBanList.Add(tempBG);
                }
                else
                {
                    tempHeiBanIndex = -1;
                }
            }
            else
            {
                if (tempBG.dir_accmt.y == 1)
                {
                    float cellX = tempBG.unitPos.x;
                    MapBGInfo tempLstBG = tempHeiBanList[tempHeiBanList.Count - 1];
                    if (cellX - tempLstBG.unitPos.x == 1)
                    {
                        tempHeiBanList.Add(tempBG);
                    }
                    else
                    {
                        tempHeiBanList.RemoveAt(tempHeiBanList.Count - 1);
                        tempHeiBanList.Add(tempBG);
                    }
                }
            }
        }
        // Drops the end of the final run, which no row change followed.
        if (tempHeiBanList.Count > 0)
        {
            tempHeiBanList.RemoveAt(tempHeiBanList.Count - 1);
        }
        // Up to 10 full windows get a random alternate sprite, and each is picked at most once
        // because it leaves the list. With 14 full windows, 10 change and 4 keep sprite 0.
        int tempHeiBanHasNum = tempWinImgList.Count > 10 ? 10 : tempWinImgList.Count;
        for (int i = 0; i < tempHeiBanHasNum; i++)
        {
            int tempBanIndex = StaticDataManger.getRandomNum(0, tempWinImgList.Count);
            tempWinImgList[tempBanIndex].overrideSprite = winSprites[StaticDataManger.getRandomNum(1, winSprites.Length)];
            tempWinImgList.RemoveAt(tempBanIndex);
        }

        // Map 30001 builds bottom-row walls, then window props, then runaway and scare girls
        // spawned through GameManger.
        if (curmapid == 30001)
        {//常规关卡地图生成方式
            //首层物品生成
            if (needShuzi && firstFloorUnitList.Count > 0)
            {
                // Takes the first cell out and puts it back, leaving the order as it was. With
                // tempFirstChangeIndex starting at 1, that first cell stays out of the random
                // picks.
                RemoveFirstElement(firstFloorUnitList);
                // 60% of the cells after the first, truncated: 8 cells give 4.
                int maxFirstNum = (int)((firstFloorUnitList.Count - 1) * 0.6);
                int tempFirstChangeIndex = 1;
                int haseNum = 0;
                if (StaticDataManger.getRandomNum(0, 100) < 50 && haseNum < maxFirstNum)
                {
                    haseNum++;
                    GetRandomElement("ElementPrefab/" + curmapid + "/", "wall_1_2_1", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref tempFirstChangeIndex, ref tempMapCycleObjList);
                    yield return new WaitForFixedUpdate();
                }
                if (StaticDataManger.getRandomNum(0, 100) < 50 && haseNum < maxFirstNum)
                {
                    haseNum++;
                    GetRandomElement("ElementPrefab/" + curmapid + "/", "wall_1_2_2", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref tempFirstChangeIndex, ref tempMapCycleObjList);
                    yield return new WaitForFixedUpdate();
                }
                // Capped by the free cells left. With 8 cells and both optional props placed, the
                // used block is 3 (the reserved cell plus 2), so min(4, 8 - 3) = 4. The loop
                // starts at haseNum, so the optional props count toward the total.
                maxFirstNum = Mathf.Min(maxFirstNum, firstFloorUnitList.Count - tempFirstChangeIndex);
                for (int i = haseNum; i < maxFirstNum; i++)
                {
                    GameObject tempGO = GetRandomElement("ElementPrefab/" + curmapid + "/", "wall_1_1_1", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref tempFirstChangeIndex, ref tempMapCycleObjList);
                    // Each wall_1_1_1 has a WCGril holder whose first child is the character
                    // model. The model is renamed WCGril_<skin>, so its name records the skin.
                    Transform WallGrilTran = tempGO.transform.Find("WCGril");
                    int skinIndex = StaticDataManger.getRandomNum(0, openGirlId.Count);
                    int skinId = openGirlId[skinIndex];
                    Transform tModel = WallGrilTran.GetChild(0);
                    
                    PlayGirlAction(tModel.gameObject, "act_wc_" + skinId + "_01");
                    tModel.name = "WCGril_" + skinId;
                    Transform MenTran = tempGO.transform.Find("Men");
                    // Half the walls show the girl and the Men child with the girl's collider off,
                    // and the rest hide both. Both branches set the state because a reused wall
                    // keeps what it had before.
                    if (StaticDataManger.getRandomNum(0, 100) < 50)
                    {
                        WallGrilTran.gameObject.SetActive(true);
                        tModel.GetComponent<BoxCollider>().enabled = false;
                        MenTran.gameObject.SetActive(true);
                    }
                    else
                    {
                        WallGrilTran.gameObject.SetActive(false);
                        MenTran.gameObject.SetActive(false);
                    }
                    yield return new WaitForFixedUpdate();
                }
            }
            //中间物品生成
            int tempWinChangeIndex = 0;
            // GongDi segments get no window props, but the thief and scare spawns below still run
            // for them.
            if (mapControl.mapType != MapType.GongDi)
            {
                // 40% of full windows, truncated; the optional props below count toward this
                // total.
                int maxNum = (int)(tempMapWinList.Count * 0.4);
                int haseNum = 0;
                // Two-cell prop, added only below switchLayer, only when some cell has a full
                // right neighbour, and only half the time.
                if (MapHigh < switchLayer && tempHeiBanList.Count > 0 && StaticDataManger.getRandomNum(0, 100) < 50)
                {
                    haseNum += 2;
                    // tempHeiBanList holds the left cells of runs of two or more full windows on a
                    // row, so a two-cell prop fits there; a floor without such a run gets no prop.
                    int randomBan = StaticDataManger.getRandomNum(0, tempHeiBanList.Count);
                    MapBGInfo cell = tempHeiBanList[randomBan];
                    Vector3 tempPostion = MapConfig.getWorldPos(cell.unitPos) + mapControl.transform.localPosition + LookPostion;
                    // Placed half a cell right of the chosen left cell, so it is centred on the
                    // pair.
                    GameObject tempObj = getMapElement(curmapid, "wall_2_1_1", GameManger.M_Instance.MapElementTran, (tempPostion + new Vector3(MapConfig.CellSpaceX / 2, 0, 0)), false);
                    tempMapCycleObjList.Add(tempObj);
                    // Both cells of the pair move into the used front block. Once the left cell
                    // moves to index 0, the cells before it shift by one while its old right
                    // neighbour stays at randomIndex + 1, which is why that index is checked for
                    // the same row.
                    int randomIndex = tempMapWinList.IndexOf(cell);
                    tempMapWinList.RemoveAt(randomIndex);
                    tempMapWinList.Insert(0, cell);
                    tempWinChangeIndex++;
                    if (randomIndex + 1 < tempMapWinList.Count && tempMapWinList[randomIndex + 1].unitPos.y == cell.unitPos.y)
                    {
                        cell = tempMapWinList[randomIndex + 1];
                        tempMapWinList.RemoveAt(randomIndex + 1);
                        tempMapWinList.Insert(0, cell);
                        tempWinChangeIndex++;
                    }
                    yield return new WaitForFixedUpdate();
                    if (StaticDataManger.getRandomNum(0, 100) < 50)
                    {
                        // Half the time a Laoshi role stands one cell right of the left cell, over
                        // the pair's second cell, playing a looping idle. Its Spine component sits
                        // on a child named GameObject.
                        GameObject tempLaoshiObj = getElement("RolePrefab/", "Laoshi", GameManger.M_Instance.MapRolesTran, (tempPostion + new Vector3(MapConfig.CellSpaceX, 0, 0)), false);
                        tempMapCycleObjList.Add(tempLaoshiObj);
                        SkeletonGraphic roleSpin = tempLaoshiObj.transform.Find("GameObject").GetComponent<SkeletonGraphic>();
                        roleSpin.AnimationState.ClearTracks();
                        roleSpin.AnimationState.SetAnimation(0, "act_idle", true);
                        yield return new WaitForFixedUpdate();
                    }
                }
                // Three more optional props, each added with a 50% chance below switchLayer on a
                // random free window.
                if (MapHigh < switchLayer && StaticDataManger.getRandomNum(0, 100) < 50)
                {
                    haseNum++;
                    GetRandomElement("ElementPrefab/" + curmapid + "/", "wall_2_2_2", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref tempMapWinList, ref tempWinChangeIndex, ref tempMapCycleObjList);
                    yield return new WaitForFixedUpdate();
                }
                if (MapHigh < switchLayer && StaticDataManger.getRandomNum(0, 100) < 50)
                {
                    haseNum++;
                    GetRandomElement("ElementPrefab/" + curmapid + "/", "wall_2_1_3", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref tempMapWinList, ref tempWinChangeIndex, ref tempMapCycleObjList);
                    yield return new WaitForFixedUpdate();
                }
                if (MapHigh < switchLayer && StaticDataManger.getRandomNum(0, 100) < 50)
                {
                    haseNum++;
                    GetRandomElement("ElementPrefab/" + curmapid + "/", "wall_2_1_4", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref tempMapWinList, ref tempWinChangeIndex, ref tempMapCycleObjList);
                    yield return new WaitForFixedUpdate();
                }
                // Filler wall ids are drawn with bounds 6 and 11 above switchLayer, and 1 and 6
                // otherwise. At exactly floor 200 the optional props are skipped, yet the lower id
                // range is used.
                int startRandIndex = (MapHigh > switchLayer) ? 6 : 1;
                int endRandIndex = (MapHigh > switchLayer) ? 11 : 6;
                // Capped by the windows still free. With 20 windows, maxNum is 8; with 3 used,
                // min(8, 17) = 8, and the loop adds 8 minus haseNum walls.
                maxNum = Mathf.Min(maxNum, tempMapWinList.Count - tempWinChangeIndex);
                for (int i = haseNum; i < maxNum; i++)
                {
                    int tempRandID = StaticDataManger.getRandomNum(startRandIndex, endRandIndex);
                    GameObject wallObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "wall_2_2_" + tempRandID, mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref tempMapWinList, ref tempWinChangeIndex, ref tempMapCycleObjList);
                    // These three walls each have three children. All three are shown, and only
                    // the randomly chosen one has its collider enabled.
                    if (wallObj.name.Equals("wall_2_2_8") || wallObj.name.Equals("wall_2_2_9") || wallObj.name.Equals("wall_2_2_10"))
                    {
                        int colliderIndex = StaticDataManger.getRandomNum(0, 3);
                        for (int j = 0; j < 3; ++j)
                        {
                            var child = wallObj.transform.GetChild(j);
                            BoxCollider boxComponent = child.GetComponent<BoxCollider>();
                            if (boxComponent)
                                boxComponent.enabled = colliderIndex == j;
                            child.gameObject.SetActive(true);
                        }

                    }
                    yield return new WaitForFixedUpdate();
                }
            }
            //30层生成小偷
            if (tempMapWinList.Count > tempWinChangeIndex && MapHigh >= 0 && StaticDataManger.getRandomNum(0, 100) < 50 && (MapHigh - Show30GrilIndex) >= 30)
            {
                // Thief: needs a free window, a 50% roll and at least 30 floors since the last
                // thief. The cell is drawn from the free part and then removed from the list
                // instead of moved to the front, so tempWinChangeIndex still marks the used block.
                Show30GrilIndex = MapHigh;
                int randIndex = StaticDataManger.getRandomNum(tempWinChangeIndex, tempMapWinList.Count);
                MapBGInfo cell = tempMapWinList[randIndex];
                Vector3 tempPostion = MapConfig.getWorldPos(cell.unitPos) + mapControl.transform.localPosition + LookPostion;
                GameManger.M_Instance.AddRunGril(tempPostion, false, openGirlId);
                tempMapWinList.RemoveAt(randIndex);
                yield return new WaitForFixedUpdate();
            }
            if (tempMapWinList.Count > tempWinChangeIndex && MapHigh >= 0 && StaticDataManger.getRandomNum(0, 100) < 70 && (MapHigh - ShowScareGirlIndex) >= 10)
            {
                // Single scare girl: needs a 70% roll and 10 floors since the last scare spawn.
                ShowScareGirlIndex = MapHigh;
                int randIndex = StaticDataManger.getRandomNum(tempWinChangeIndex, tempMapWinList.Count);
                MapBGInfo cell = tempMapWinList[randIndex];
                Vector3 tempPostion = MapConfig.getWorldPos(cell.unitPos) + mapControl.transform.localPosition + LookPostion;
                GameManger.M_Instance.AddScareRunGril(tempPostion, false, openGirlId);
                tempMapWinList.RemoveAt(randIndex);
                yield return new WaitForFixedUpdate();
            }
            if (tempWinChangeIndex < tempMapWinList.Count - 1 && MapHigh >= 0 && StaticDataManger.getRandomNum(0, 100) < 60 && (MapHigh - ShowScareGirlIndex) >= 30)
            {
                // Group of scare girls, with the count drawn with bounds 2 and 4, placed at
                // (i+1)/4 of CellSpaceX from the reserved cell: 1/4, 2/4 and 3/4 for i 0, 1, 2.
                // The group needs 30 floors since the last scare spawn, so it never follows a
                // single spawn on the same floor, because that spawn has just set
                // ShowScareGirlIndex to MapHigh.
                ShowScareGirlIndex = MapHigh;
                MapBGInfo cell = GetRandomCell(ref tempMapWinList, ref tempWinChangeIndex);
                Vector3 tempPostion = MapConfig.getWorldPos(cell.unitPos) + mapControl.transform.localPosition + LookPostion;
                int randomNum = StaticDataManger.getRandomNum(2, 4);
                for (int i = 0; i < randomNum; i++)
                {
                    Vector3 tempRandPos = new Vector3((i + 1) * MapConfig.CellSpaceX / 4, 0, 0);
                    GameManger.M_Instance.AddScareRunGril(tempPostion + tempRandPos, false, openGirlId);
                    yield return new WaitForFixedUpdate();
                }
            }
        }
        else if (curmapid == 30002)
        {//追逐关卡地图生成方式
             //首层物品生成
            if (needShuzi && firstFloorUnitList.Count > 0)
            {
                // Map 30002 builds first-floor props only when needShuzi is set: safes on safe
                // floors, and decorations plus a jail girl on other floors.
                if (isSafeLevel)
                {//保险箱层
                    // 90% of first-floor cells, truncated: 10 cells give 9.
                    int maxFirstNum = (int)(firstFloorUnitList.Count * 0.9);
                    List<GameObject> safeList = null;
                    // The list already kept for this floor is emptied and reused, so rebuilding the
                    // same floor replaces the earlier safes.
                    if (m_safeBoxList.ContainsKey(MapHigh))
                    {
                        safeList = m_safeBoxList[MapHigh];
                        safeList.Clear();
                    }
                    else
                    {
                        safeList = new List<GameObject>();
                    }
                    // Same reservation of the first cell as on map 30001, with changeIndex
                    // starting at 1.
                    RemoveFirstElement(firstFloorUnitList);
                    int changeIndex = 1;
                    if (changeIndex < maxFirstNum)
                    {
                        // The explosive safe takes the middle cell, Count / 2 (index 5 of 10), and
                        // moves to the front. The used block then holds it and the reserved cell,
                        // so changeIndex becomes 2. TimeBomb is shown and BombEffect hidden so
                        // that a reused copy starts fresh.
                        int genIndex = firstFloorUnitList.Count / 2;
                        MapBGInfo cell = firstFloorUnitList[genIndex];
                        Vector3 tempPostion = MapConfig.getWorldPos(cell.unitPos) + mapControl.transform.localPosition + LookPostion;
                        GameObject tempObj = getElement("ElementPrefab/" + curmapid + "/", "Safe_Explosive", GameManger.M_Instance.MapElementTran, tempPostion, false);
                        tempMapCycleObjList.Add(tempObj);
                        tempObj.transform.Find("TimeBomb").gameObject.SetActive(true);
                        tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                        firstFloorUnitList.RemoveAt(genIndex);
                        firstFloorUnitList.Insert(0, cell);
                        changeIndex++;
                        safeList.Add(tempObj);
                        yield return new WaitForFixedUpdate();
                    }
                    // Each safe shows SafeEffect, hides BombEffect, loops its idle animation and
                    // is recorded in safeList. Safes after the first are added only while
                    // changeIndex stays below maxFirstNum.
                    if (safeGenGold < 6)
                    {
                        GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_1", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                        safeList.Add(tempObj);
                        Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                        Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                        safeEffect.gameObject.SetActive(true);
                        tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                        PlayElementAction(safeBox.gameObject, "action_prison_small_safe_01", true);
                    }
                    else if (safeGenGold < 16)
                    {
                        GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_2", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                        safeList.Add(tempObj);
                        Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                        safeEffect.gameObject.SetActive(true);
                        Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                        tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                        PlayElementAction(safeBox.gameObject, "action_prison_big_safe_01", true);
                        if (changeIndex < maxFirstNum)
                        {
                            GameObject tempObj2 = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_1", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                            safeList.Add(tempObj2);
                            Transform safeEffect2 = tempObj2.transform.Find("SafeBox/SafeEffect");
                            safeEffect2.gameObject.SetActive(true);
                            Transform safeBox2 = tempObj2.transform.Find("SafeBox/Safe");
                            tempObj2.transform.Find("BombEffect").gameObject.SetActive(false);
                            PlayElementAction(safeBox2.gameObject, "action_prison_small_safe_01", true);
                        }

                    }
                    else if (safeGenGold < 25)
                    {
                        {
                            GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_1", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                            safeList.Add(tempObj);
                            Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                            safeEffect.gameObject.SetActive(true);
                            Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                            tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                            PlayElementAction(safeBox.gameObject, "action_prison_small_safe_01", true);
                        }
                        if (changeIndex < maxFirstNum)
                        {
                            GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_2", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                            safeList.Add(tempObj);
                            Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                            safeEffect.gameObject.SetActive(true);
                            Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                            tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                            PlayElementAction(safeBox.gameObject, "action_prison_big_safe_01", true);
                        }
                        if (changeIndex < maxFirstNum)
                        {
                            GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_2", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                            safeList.Add(tempObj);
                            Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                            safeEffect.gameObject.SetActive(true);
                            Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                            tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                            PlayElementAction(safeBox.gameObject, "action_prison_big_safe_01", true);
                            yield return new WaitForFixedUpdate();
                        }
                    }
                    else if (safeGenGold < 50)
                    {
                        {
                            GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_1", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                            safeList.Add(tempObj);
                            Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                            safeEffect.gameObject.SetActive(true);
                            Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                            tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                            PlayElementAction(safeBox.gameObject, "action_prison_small_safe_01", true);
                            yield return new WaitForFixedUpdate();
                        }
                        if (changeIndex < maxFirstNum)
                        {
                            GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_1", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                            safeList.Add(tempObj);
                            Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                            safeEffect.gameObject.SetActive(true);
                            Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                            tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                            PlayElementAction(safeBox.gameObject, "action_prison_small_safe_01", true);
                            yield return new WaitForFixedUpdate();
                        }
                        if (changeIndex < maxFirstNum)
                        {
                            GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_2", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                            safeList.Add(tempObj);
                            Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                            safeEffect.gameObject.SetActive(true);
                            Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                            tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                            PlayElementAction(safeBox.gameObject, "action_prison_big_safe_01", true);
                            yield return new WaitForFixedUpdate();
                        }
                        if (changeIndex < maxFirstNum)
                        {
                            GameObject tempObj = GetRandomElement("ElementPrefab/" + curmapid + "/", "SafeBox_2", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                            safeList.Add(tempObj);
                            Transform safeEffect = tempObj.transform.Find("SafeBox/SafeEffect");
                            safeEffect.gameObject.SetActive(true);
                            Transform safeBox = tempObj.transform.Find("SafeBox/Safe");
                            tempObj.transform.Find("BombEffect").gameObject.SetActive(false);
                            PlayElementAction(safeBox.gameObject, "action_prison_big_safe_01", true);
                            yield return new WaitForFixedUpdate();
                        }
                    }
                    // A new list is stored only after the safes are placed; a reused list is
                    // already in the dictionary.
                    if (!m_safeBoxList.ContainsKey(MapHigh))
                    {
                        m_safeBoxList.Add(MapHigh, safeList);
                    }
                    // One decoration follows the safes if cells remain.
                    if (changeIndex < maxFirstNum)
                    {
                        GetRandomElement("ElementPrefab/" + curmapid + "/", "Safe_Decorate_2", mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref changeIndex, ref tempMapCycleObjList);
                        yield return new WaitForFixedUpdate();
                    }
                }
                else
                {
                    // Non-safe floors: 30% of first-floor cells become decorations, drawn from the
                    // whole list, because tempFirstChangeIndex starts at 0 here.
                    int maxNum = (int)(firstFloorUnitList.Count * 0.3);
                    int haseNum = 0;
                    int tempFirstChangeIndex = 0;
                    for (int i = haseNum; i < maxNum; i++)
                    {
                        int tempRandID = StaticDataManger.getRandomNum(1, 13);
                        GameObject decorate = GetRandomElement("ElementPrefab/" + curmapid + "/", "Decorate_" + tempRandID, mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref firstFloorUnitList, ref tempFirstChangeIndex, ref tempMapCycleObjList);
                        // Pooled decorations keep their children's state from the last use, so
                        // each special type sets its state here. Type 3 enables its UIBoxCollider
                        // and plays the guillotine once. Type 5 enables its collider and plays the
                        // table once. Type 7 hides its water effect. Type 12 enables its collider,
                        // hides its effect and shows Stop.
                        if (tempRandID == 3)
                        {
                            decorate.GetComponent<UIBoxCollider>().enabled = true;
                            PlayElementAction(decorate.transform.Find("Guillotine").gameObject, "action_prison_guillotine_01", false);
                        }
                        else if (tempRandID == 5)
                        {
                            BoxCollider tempCollider = decorate.GetComponent<BoxCollider>();
                            if (tempCollider)
                            {
                                tempCollider.enabled = true;
                            }
                            PlayElementAction(decorate.transform.Find("Table").gameObject, "action_prison_table_01", false);
                        }
                        else if (tempRandID == 7)
                        {
                            Transform waterLongTouEffect = decorate.transform.Find("fx_shui_long_tou");
                            waterLongTouEffect.gameObject.SetActive(false);
                        }
                        else if (tempRandID == 12)
                        {
                            BoxCollider tempCollider = decorate.GetComponent<BoxCollider>();
                            if (tempCollider)
                            {
                                tempCollider.enabled = true;
                            }
                            Transform waterZhangAiWu = decorate.transform.Find("fx_zhang_ai_wu");
                            waterZhangAiWu.gameObject.SetActive(false);
                            Transform stopTran = decorate.transform.Find("Stop");
                            stopTran.gameObject.SetActive(true);
                        }

                        yield return new WaitForFixedUpdate();
                    }
                    
                    // The jail type is drawn with lower bound 3 here and 1 in the window rows, so
                    // only the window rows can give the door types 1 and 2.
                    CreatePrisonGirl(mapControl, LookPostion, ref firstFloorUnitList, ref tempFirstChangeIndex, ref tempMapCycleObjList, openGirlId, 3);
                    yield return new WaitForFixedUpdate();
                }
            }
            //物品生成
            if (mapControl.mapType != MapType.GongDi)
            {
                // Window decorations follow the same rules as the first floor: 30% of full
                // windows, then one jail girl.
                int maxNum = (int)(tempMapWinList.Count * 0.3);
                int haseNum = 0;
                int tempWinChangeIndex = 0;
                for (int i = haseNum; i < maxNum; i++)
                {
                    int tempRandID = StaticDataManger.getRandomNum(1, 13);
                    GameObject decorate = GetRandomElement("ElementPrefab/" + curmapid + "/", "Decorate_" + tempRandID, mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref tempMapWinList, ref tempWinChangeIndex, ref tempMapCycleObjList);
                    if (tempRandID == 3)
                    {
                        decorate.GetComponent<UIBoxCollider>().enabled = true;
                        PlayElementAction(decorate.transform.Find("Guillotine").gameObject, "action_prison_guillotine_01", false);
                    }
                    else if (tempRandID == 5)
                    {
                        BoxCollider tempCollider = decorate.GetComponent<BoxCollider>();
                        if (tempCollider)
                        {
                            tempCollider.enabled = true;
                        }
                        PlayElementAction(decorate.transform.Find("Table").gameObject, "action_prison_table_01", false);
                    }
                    else if (tempRandID == 7)
                    {
                        Transform waterLongTouEffect = decorate.transform.Find("fx_shui_long_tou");
                        waterLongTouEffect.gameObject.SetActive(false);
                    }
                    else if (tempRandID == 12)
                    {
                        BoxCollider tempCollider = decorate.GetComponent<BoxCollider>();
                        if (tempCollider)
                        {
                            tempCollider.enabled = true;
                        }
                        Transform waterZhangAiWu = decorate.transform.Find("fx_zhang_ai_wu");
                        waterZhangAiWu.gameObject.SetActive(false);
                        Transform stopTran = decorate.transform.Find("Stop");
                        stopTran.gameObject.SetActive(true);
                    }

                    yield return new WaitForFixedUpdate();
                }
                CreatePrisonGirl(mapControl, LookPostion, ref tempMapWinList, ref tempWinChangeIndex, ref tempMapCycleObjList, openGirlId, 1);
                yield return new WaitForFixedUpdate();
                // Above floor 30, half the time, a patrol police spawns on the first floor. Its
                // cell is drawn from the whole first-floor list and removed from it.
                if (needShuzi && firstFloorUnitList.Count > 0 && MapHigh > 30 && StaticDataManger.getRandomNum(0, 100) < 50)
                {
                    int randIndex = StaticDataManger.getRandomNum(0, firstFloorUnitList.Count);
                    MapBGInfo cell = firstFloorUnitList[randIndex];
                    Vector3 tempPostion = MapConfig.getWorldPos(cell.unitPos) + mapControl.transform.localPosition + LookPostion;
                    GameManger.M_Instance.AddPatrolPolice(tempPostion);
                    firstFloorUnitList.RemoveAt(randIndex);
                    yield return new WaitForFixedUpdate();
                }
            }

        }
    }

    /// <summary>
    /// Places a Jail_Girl_&lt;type&gt; from map 30002's folder on a free cell, enables its
    /// collider, and picks a skin from openGirlId, which throws if the list is empty. The skin id
    /// is written as the name of RecordSkin's first child, so the object carries its skin. Types 1
    /// and 2 also play their door animation once. Types 1 to 5 each set a looping idle whose suffix
    /// is fixed per type, and any other type gets no animation call.
    /// </summary>
    private void CreatePrisonGirl(MapControl mapControl, Vector3 LookPostion, ref List<MapBGInfo> tempMapWinList, ref int tempWinChangeIndex, ref List<GameObject> tempMapCycleObjList, List<int> openGirlId, int randSkinIndex)
    {
        int tempGirlType = StaticDataManger.getRandomNum(randSkinIndex, 6);
        GameObject jailObj = GetRandomElement("ElementPrefab/" + 30002 + "/", "Jail_Girl_" + tempGirlType, mapControl, LookPostion, ref GameManger.M_Instance.MapElementTran, ref tempMapWinList, ref tempWinChangeIndex, ref tempMapCycleObjList);
        BoxCollider tempCollider = jailObj.GetComponent<BoxCollider>();
        if (tempCollider)
        {
            tempCollider.enabled = true;
        }
        Transform tModel = jailObj.transform.Find("Girl");
        int skinIndex = StaticDataManger.getRandomNum(0, openGirlId.Count);
        int skinId = openGirlId[skinIndex];
        jailObj.transform.Find("RecordSkin").GetChild(0).name = skinId.ToString();
        if (tempGirlType == 1)
        {
            Transform prisonDoor = jailObj.transform.Find("Door");
            PlayElementAction(prisonDoor.gameObject, "action_prison_open_door_01", false);
            PlayGirlAction(tModel.gameObject, "act_idle_" + skinId + "_02");
        }
        else if (tempGirlType == 2)
        {
            Transform prisonIron = jailObj.transform.Find("Door");
            PlayElementAction(prisonIron.gameObject, "action_prison_iron_gate_01", false);
            PlayGirlAction(tModel.gameObject, "act_idle_" + skinId + "_03");
        }
        else if (tempGirlType == 3)
        {
            PlayGirlAction(tModel.gameObject, "act_idle_" + skinId + "_01");
        }
        else if (tempGirlType == 4)
        {
            PlayGirlAction(tModel.gameObject, "act_idle_" + skinId + "_02");
        }
        else if (tempGirlType == 5)
        {
            PlayGirlAction(tModel.gameObject, "act_idle_" + skinId + "_03");
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made by callers show here and Reset
    /// clears it for them too.
    /// </summary>
    public Dictionary<int, List<GameObject>> GetSafeBoxList()
    {
        return m_safeBoxList;
    }

    /// <summary>
    /// Takes the first entry out and puts it back at index 0, so the order is unchanged. An empty
    /// list throws, and both callers check Count first.
    /// </summary>
    public void RemoveFirstElement(List<MapBGInfo> unitList)
    {
        MapBGInfo first = unitList[0];
        unitList.RemoveAt(0);
        unitList.Insert(0, first);
    }

    public void RemoveMapElement(MapControl tempControl)
    {
        // Sends every object of the segment back to the pool, then drops the GUID entry so that
        // getMapCycleList starts a new list. An object spawned for the segment but not added to
        // its list is not returned here.
        List<GameObject> tempList = null;
        if (MapElementDIC.TryGetValue(tempControl.GUID, out tempList))
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                RemoveElement(tempList[i]);
            }
            MapElementDIC.Remove(tempControl.GUID);
        }
    }

    public List<GameObject> getMapCycleList(MapControl tempControl)
    {
        // Get-or-create per segment GUID.
        List<GameObject> tempList = null;
        if (!MapElementDIC.TryGetValue(tempControl.GUID, out tempList))
        {
            tempList = new List<GameObject>();
            MapElementDIC.Add(tempControl.GUID, tempList);
        }
        return tempList;
    }

    public void PlayGirlAction(GameObject goGirl, string actionName, bool isLoop = true)
    {
        // Expects the Spine renderer on a child named Spine. All tracks are cleared before track 0
        // is set, so nothing left on other tracks from a previous use keeps playing.
        SkeletonGraphic tempSkeleton = goGirl.transform.Find("Spine").GetComponent<SkeletonGraphic>();
        tempSkeleton.AnimationState.ClearTracks();
        tempSkeleton.AnimationState.SetAnimation(0, actionName, isLoop);
    }

    public void PlayElementAction(GameObject goElement, string actionName, bool isLoop = true)
    {
        // Same as PlayGirlAction, except that the SkeletonGraphic sits on the passed object
        // itself.
        SkeletonGraphic tempSkeleton = goElement.GetComponent<SkeletonGraphic>();
        tempSkeleton.AnimationState.ClearTracks();
        tempSkeleton.AnimationState.SetAnimation(0, actionName, isLoop);
    }
}
