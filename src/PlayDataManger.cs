/*
 * Keeps the player's progress and settings in PlayerPrefs, all stored as strings under fixed keys.
 * When MapConfig.PlayerData.uid is 0, the selected role and owned roles come from local storage;
 * otherwise they come from MapConfig.PlayerData. Several integers pass through
 * StaticDataManger.EnValue before saving and DesValue after reading. Lists are joined with '|',
 * and arrest records use the form "index_time". Most setters call SaveData to flush PlayerPrefs,
 * but SetCurMapId does not.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayDataManger {
    private static PlayDataManger M_Instance = null;

    public static PlayDataManger GetInst() {
        if (M_Instance == null) {
            M_Instance = new PlayDataManger();
        }
        return M_Instance;
    }
    /// <summary>
    /// Encoded form of the selected role id, as written to or read from "roleID".
    /// </summary>
    int tempSelectID;

    /// <summary>
    /// Built on the first GetRoleList call and reused after that. Later changes to uid or
    /// PlayerData.items are not picked up unless SetRoleListBySer replaces its contents.
    /// </summary>
    List<int> m_ownRoleIdList;
    public PlayDataManger() {
        maxMapScore = new Dictionary<int, int>();
        maxMapWeekScore = new Dictionary<int, int>();
    }

    /// <summary>
    /// 最高纪录
    /// </summary>
    public int myRank;
    public Dictionary<int, int> maxMapScore;
    public Dictionary<int, int> maxMapWeekScore;
    public int isPayOpen = 0;
    public int gameTimes = 0;
    /// <summary>
    /// 获取当前选中的角色Id
    /// </summary>
    /// <returns></returns>
    public int GetSelectRoleID() {
        // A stored value is decoded. When the key is missing, the encoded 20001 is written and
        // then decoded back.
        if (MapConfig.PlayerData.uid == 0) {
            tempSelectID = GetValue("roleID", StaticDataManger.EnValue(20001));
            return StaticDataManger.DesValue(tempSelectID);
        }
        else {
            return (int)MapConfig.PlayerData.equipid;
        }
    }
    public void SaveSelectRoleID(int roleID) {
        if (MapConfig.PlayerData.uid != 0) {
            // The server copy is updated in memory only, while the local key is written in both
            // cases.
            MapConfig.PlayerData.equipid = (uint)roleID;
        }
        tempSelectID = StaticDataManger.EnValue(roleID);
        SaveValue("roleID", tempSelectID.ToString());
        SaveData();
    }

    public List<int> GetRoleList() {
        if (MapConfig.PlayerData.uid == 0) {
            if (m_ownRoleIdList == null) {
                m_ownRoleIdList = new List<int>();
                // The default is "20001", so a new local player owns that role alone.
                string[] idlist = GetValue("roleIDList", "20001").Split('|');
                foreach (var id in idlist) {
                    m_ownRoleIdList.Add(int.Parse(id));
                }
            }
        }
        else {
            if (m_ownRoleIdList == null) {
                m_ownRoleIdList = new List<int>();
                for (int i = 0; i < MapConfig.PlayerData.items.Count; i++) {
                    m_ownRoleIdList.Add((int)MapConfig.PlayerData.items[i]);
                }//添加初始角色
                // An empty server list still yields role 20001.
                if (m_ownRoleIdList.Count == 0) {
                    m_ownRoleIdList.Add(20001);
                }
            }
        }
        return m_ownRoleIdList;
    }

    public void SaveRoleList()
    {
        if (m_ownRoleIdList == null)
            return;
        string strTemp = string.Empty;
        // For example, [20001, 20003] is written as "20001|20003".
        for (int i = 0; i < m_ownRoleIdList.Count; i++) {
            strTemp += m_ownRoleIdList[i];
            if (i < m_ownRoleIdList.Count - 1) {
                strTemp += "|";
            }
        }
        SaveValue("roleIDList", strTemp);
        SaveData();
    }
    public void SetRoleListBySer(List<uint> rolelist) {
        if (m_ownRoleIdList == null) {
            m_ownRoleIdList = new List<int>();
        }
        // The list is cleared in place, so a list returned earlier by GetRoleList sees the new
        // contents.
        m_ownRoleIdList.Clear();
        for (int i = 0; i < rolelist.Count; i++) {
            m_ownRoleIdList.Add((int)rolelist[i]);
        }
        SaveRoleList();
    }

    public void SaveRoleArrestInfo(int roleid, long arrestIndex, long arrestTime) {
        // For example, index 2 and time 5000 are stored as "2_5000".
        SaveValue("arrest_" + roleid, string.Empty + arrestIndex + "_" + arrestTime);
        SaveData();
    }

    public long[] GetRoleArrestInfo(int roleid) {
        // A role that was never arrested reads as [0, 0].
        string info = GetValue("arrest_" + roleid, "0_0");
        string[] parts = info.Split('_');
        long[] arrestInfo = new long[2];
        for (int i = 0; i < parts.Length; i++) {
            arrestInfo[i] = long.Parse(parts[i]);
        }
        return arrestInfo;
    }
    public bool isBeArrest(int roleid) {
        long timeStamp = DateTimeUtil.GetTimeStamp(System.DateTime.Now);
        RoleItem role = RolesInfo.getRoleInfo(roleid);
        long[] arrestInfo = GetRoleArrestInfo(roleid);
        // arrestInfo[0] is a 1-based index into role.arresttime. With index 2, arrest time 1000,
        // now 1030 and arresttime[1] of 60, the elapsed 30 is under 60, so the role is still held.
        if (arrestInfo[0] != 0 && arrestInfo[1] != 0 && timeStamp - arrestInfo[1] < role.arresttime[arrestInfo[0]-1]) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns the first owned role, in list order, whose arrest record is empty or past its limit.
    /// Returns 0 when no role qualifies.
    /// </summary>
    public int GetNextFreeRoleId() {
        int id = 0;
        long timeStamp = DateTimeUtil.GetTimeStamp(System.DateTime.Now);
        List<int> list = GetRoleList();
        for (int i = 0; i < list.Count; i++) {
            long[] arrestInfo = GetRoleArrestInfo(list[i]);
            RoleItem role = RolesInfo.getRoleInfo(list[i]);
            if (arrestInfo[0] == 0 || arrestInfo[1] == 0 || timeStamp - arrestInfo[1] > role.arresttime[arrestInfo[0] - 1]) {
                id = list[i];
                break;
            }
        }
        return id;
    }

    public void FreeRole(int roleid) {
        // Keeps the arrest index and zeroes the time, which both checks above treat as free.
        string[] info = GetValue("arrest_" + roleid, "0_0").Split('_');
        SaveValue("arrest_" + roleid, string.Empty + info[0] + "_0");
        SaveData();
    }

    public int m_curMapId;
    public int GetCurMapId() {
        // 0 marks the value as not yet loaded, so the stored id is read once and then served from
        // the field.
        if (m_curMapId == 0) {
            m_curMapId = StaticDataManger.DesValue(GetValue("curMapId", StaticDataManger.EnValue(30001)));
        }
        return m_curMapId;
    }
    public void SetCurMapId(int mapid) {
        m_curMapId = mapid;
        // This write is not flushed here; it reaches disk on the next SaveData call.
        SaveValue("curMapId", StaticDataManger.EnValue(m_curMapId).ToString());
    }

    List<int> m_openMapIds;
    public List<int> GetOpenMapIdList() {
        if (m_openMapIds == null) {
            m_openMapIds = new List<int>();
            string strMapList = GetValue("OpenMaps", "30001");
            string[] strMaps = strMapList.Split('|');
            for (int i = 0; i < strMaps.Length; i++) {
                m_openMapIds.Add(int.Parse(strMaps[i]));
            }
        }
        return m_openMapIds;
    }

    public void SaveOpenMapIdList()
    {
        if (m_openMapIds == null)
            return;
        string strTemp = string.Empty;
        for (int i = 0; i < m_openMapIds.Count; i++) {
            strTemp += m_openMapIds[i];
            if (i < m_openMapIds.Count - 1) {
                strTemp += "|";
            }
        }
        SaveValue("OpenMaps", strTemp);
        SaveData();
    }

    public int GetGameTimes() {
        if (gameTimes == 0) {
            // Uses the same caching as GetCurMapId, and the default 0 still goes through DesValue.
            gameTimes = StaticDataManger.DesValue(GetValue("GameTimes", 0));
        }
        return gameTimes;
    }
    public void AddGameTimes() {
        gameTimes = GetGameTimes() + 1;
        SaveValue("GameTimes", StaticDataManger.EnValue(gameTimes).ToString());
        SaveData();
    }

    public int GetPaNum() {
        return StaticDataManger.DesValue(GetValue("papapapa", 0));
    }
    public void SavePaNum(int num) {
        SaveValue("papapapa", StaticDataManger.EnValue(num).ToString());
        SaveData();
    }

    /// <summary>
    /// A missing key is written with the default, and the default is returned. Otherwise the stored
    /// string is parsed, so a non-integer value throws FormatException.
    /// </summary>
    public int GetValue(string key, int defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) {
            SaveValue(key, string.Empty + defaultValue);
        }
        else {
            defaultValue = int.Parse(PlayerPrefs.GetString(key));
        }
        return defaultValue;
    }
    /// <summary>
    /// Works like the int overload but returns the stored text without parsing it.
    /// </summary>
    public string GetValue(string key, string defaultValue) {
        if (!PlayerPrefs.HasKey(key)) {
            SaveValue(key, string.Empty + defaultValue);
        }
        else {
            defaultValue = PlayerPrefs.GetString(key);
        }
        return defaultValue;
    }
    /// <summary>
    /// Writes only to PlayerPrefs in memory. SaveData calls PlayerPrefs.Save to write to disk.
    /// </summary>
    public void SaveValue(string key, string value) {
        PlayerPrefs.SetString(key, value);
    }
    public void SaveData() {
        PlayerPrefs.Save();
    }
}
