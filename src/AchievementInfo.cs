/*
 * Keeps a static table of achievements loaded once from a JSON resource. Each entry holds a target
 * in value and the player's progress in curValue. Progress is stored in PlayerPrefs under each
 * achievement id, passed through StaticDataManger.EnValue on save and DesValue on load. Game
 * events raise progress in two ways: through scans of the whole table filtered by mapid and type,
 * or through per-type lists that SetCurMapTypeAch rebuilds for one map. Those lists hold the same
 * objects as the table, so a change made through either shows in both. Apart from
 * RoleCollectSuccess, the update methods leave progress unsaved until SaveAchievementItem or
 * SaveAllAchievementValue runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementInfo
{
	/// <summary>
	/// Every achievement keyed by id. It stays null until InitAchievementInfo runs, and only
	/// GetAchievementItem and the methods that call it first load it on demand.
	/// </summary>
	public static Dictionary<int, AchievementInfo> allAchievementData = null;
	public int id;
	public string name;
	public string desc;
	public int mapid;
	/// <summary>
	/// Target that curValue counts toward; the counting methods stop raising curValue once it gets
	/// here and clamp any overshoot back down to it.
	/// </summary>
	public int value;
	public int curValue;
	/// <summary>
	/// Selects which update methods touch the entry; the codes handled in this class run from 1 to
	/// 9.
	/// </summary>
	public int type;
	/// <summary>
	/// index and index2 are per-type parameters. Depending on type, they are compared with girl,
	/// role or type ids, action ids or layer thresholds, or returned as unlocked pose or role ids.
	/// </summary>
	public int index;
	public int index2;
	/// <summary>
	/// Per-map working lists filled by SetCurMapTypeAch. They stay null until its first call, so
	/// every method that reads them needs it to have run.
	/// </summary>
	private static List<AchievementInfo> curMapPaPoseAch;
	private static List<AchievementInfo> curMapFindGirlAch;
	private static List<AchievementInfo> curMapUnlockRoleAch;
	private static List<AchievementInfo> curMapLayerValueAch;
	private static List<AchievementInfo> curMapTotalLayerValueAch;
	private static List<AchievementInfo> curBailRoleAch;
	private static List<AchievementInfo> curOneGamePaValue;
	private static List<AchievementInfo> curBreakItemValue;
	private static List<AchievementInfo> curStealGoldValue;

	public static void InitAchievementInfo()
	{
		// Loads only once, and a second call returns at once. The dictionary is created before the
		// file is read, so a call made after an interrupted load also returns early with whatever
		// entries were added.
		if (AchievementInfo.allAchievementData == null)
		{
			AchievementInfo.allAchievementData = new Dictionary<int, AchievementInfo>();
		}
		else
		{
			return;
		}
		// Expects a top-level JSON array under Resources/data_common/achievement, with every field
		// read below present on each element.
		TextAsset textAsset = (TextAsset)Resources.Load("data_common/achievement");
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
		for (int i = 0; i < jsonData.Count; i++)
		{
			AchievementInfo achievementInfo = new AchievementInfo();
			achievementInfo.id = (int)jsonData[i]["id"];
			achievementInfo.name = jsonData[i]["name"].ToString();
			achievementInfo.desc = jsonData[i]["desc"].ToString();
			achievementInfo.mapid = (int)jsonData[i]["mapid"];
			achievementInfo.value = (int)jsonData[i]["value"];
			achievementInfo.type = (int)jsonData[i]["type"];
			achievementInfo.index = (int)jsonData[i]["index"];
			achievementInfo.index2 = (int)jsonData[i]["index2"];
			// Progress starts at zero here; LoadAllAchievementValue later replaces it with the
			// saved value.
			achievementInfo.curValue = 0;
			// Dictionary.Add throws on a repeated id, so ids in the file must be unique.
			AchievementInfo.allAchievementData.Add(achievementInfo.id, achievementInfo);
		}
	}

	/// <summary>
	/// Loads the table on first use. An unknown id throws KeyNotFoundException from the dictionary
	/// indexer.
	/// </summary>
	public static AchievementInfo GetAchievementItem(int id)
	{
		if (AchievementInfo.allAchievementData == null)
		{
			AchievementInfo.InitAchievementInfo();
		}
		return AchievementInfo.allAchievementData[id];
	}

	/// <summary>
	/// Overwrites progress with value, with no clamping to the target and no save.
	/// </summary>
	public static void RefreshAchievementItem(int id, int value)
	{
		AchievementInfo achievementItem = AchievementInfo.GetAchievementItem(id);
		achievementItem.curValue = value;
		AchievementInfo.allAchievementData[id] = achievementItem;
	}

	/// <summary>
	/// Adds to progress only while the entry is incomplete, clamps at the target, and returns the
	/// entry only on the call that makes curValue equal value. Example: value 10, curValue 8,
	/// addvalue 5 gives 13, clamped to 10, so the entry is returned. A later call finds 10 not
	/// below 10 and returns null.
	/// </summary>
	public static AchievementInfo AddAchievementValue(int id, int addvalue)
	{
		AchievementInfo achievementItem = AchievementInfo.GetAchievementItem(id);
		if (achievementItem.curValue < achievementItem.value)
		{
			achievementItem.curValue += addvalue;
			if (achievementItem.curValue > achievementItem.value)
			{
				achievementItem.curValue = achievementItem.value;
			}
			AchievementInfo.allAchievementData[id] = achievementItem;
			if (achievementItem.curValue == achievementItem.value)
			{
				return achievementItem;
			}
		}
		return null;
	}

	/// <summary>
	/// Writes one entry's progress to PlayerPrefs under its id as a string, without calling
	/// PlayerPrefs.Save.
	/// </summary>
	public static void SaveAchievementItem(int id)
	{
		AchievementInfo achievementInfo = AchievementInfo.allAchievementData[id];
		AchievementInfo.SaveValue(achievementInfo.id.ToString(), StaticDataManger.EnValue(achievementInfo.curValue));
	}

	/// <summary>
	/// Writes every entry, then calls SaveData once so PlayerPrefs flushes to disk.
	/// </summary>
	public static void SaveAllAchievementValue()
	{
		foreach (AchievementInfo current in AchievementInfo.allAchievementData.Values)
		{
			AchievementInfo.SaveValue(current.id.ToString(), StaticDataManger.EnValue(current.curValue));
		}
		AchievementInfo.SaveData();
	}

	/// <summary>
	/// Linear scan that returns a new list of all entries for the map, of any type; the list is
	/// empty if none match.
	/// </summary>
	public static List<AchievementInfo> GetMapAchievement(int mapid)
	{
		List<AchievementInfo> list = new List<AchievementInfo>();
		foreach (AchievementInfo current in AchievementInfo.allAchievementData.Values)
		{
			if (current.mapid == mapid)
			{
				list.Add(current);
			}
		}
		return list;
	}

	/// <summary>
	/// Reads each entry's saved progress back through DesValue. For an id never saved, GetValue
	/// writes and returns the raw default 0 before DesValue is applied.
	/// </summary>
	public static void LoadAllAchievementValue()
	{
		// Keys are copied into a list first so the loop iterates a snapshot while it writes into
		// the dictionary.
		List<int> ids = new List<int>();
		foreach (int current in AchievementInfo.allAchievementData.Keys)
		{
			ids.Add(current);
		}
		foreach (int id in ids)
		{
			AchievementInfo achievementInfo = AchievementInfo.allAchievementData[id];
			achievementInfo.curValue = StaticDataManger.DesValue(AchievementInfo.GetValue(achievementInfo.id.ToString(), 0));
			AchievementInfo.allAchievementData[id] = achievementInfo;
		}
	}

	/// <summary>
	/// Marks the first type-7 entry whose index equals roleId as done by setting curValue to 1,
	/// saves it at once and returns it. Returns null if no entry matches.
	/// </summary>
	public static AchievementInfo RoleCollectSuccess(int roleId)
	{
		AchievementInfo result = null;
		foreach (int current in AchievementInfo.allAchievementData.Keys)
		{
			AchievementInfo achievementInfo = AchievementInfo.allAchievementData[current];
			if (achievementInfo.type == 7 && achievementInfo.index == roleId)
			{
				achievementInfo.curValue = 1;
				result = achievementInfo;
				AchievementInfo.allAchievementData[current] = achievementInfo;
				AchievementInfo.SaveAchievementItem(current);
				// Returning right after the write means enumeration of Keys never continues past a
				// modification.
				return result;
			}
		}
		return result;
	}

	/// <summary>
	/// Raises each type-6 entry of the map to layercount when that is higher, then clamps to the
	/// target, and returns nothing. Example: value 30, curValue 12, layercount 40 gives 40, clamped
	/// to 30.
	/// </summary>
	public static void RefreshLayerAchievement(int mapid, int layercount)
	{
		List<int> ids = new List<int>();
		foreach (int current in AchievementInfo.allAchievementData.Keys)
		{
			AchievementInfo achievementInfo = AchievementInfo.allAchievementData[current];
			if (achievementInfo.mapid == mapid && achievementInfo.type == 6)
			{
				ids.Add(current);
			}
		}
		if (ids.Count > 0)
		{
			for (int i = 0; i < ids.Count; i++)
			{
				AchievementInfo achievementInfo = AchievementInfo.allAchievementData[ids[i]];
				if (achievementInfo.curValue < layercount)
				{
					achievementInfo.curValue = layercount;
				}
				if (achievementInfo.curValue > achievementInfo.value)
				{
					achievementInfo.curValue = achievementInfo.value;
				}
				AchievementInfo.allAchievementData[achievementInfo.id] = achievementInfo;
			}
		}
	}

	/// <summary>
	/// Returns the index of each type-4 entry on the map that is complete or whose index2 is at
	/// most curlayer.
	/// </summary>
	public static List<int> GetLevelOpenGirl_old(int mapid, int curlayer)
	{
		List<int> list = new List<int>();
		foreach (AchievementInfo current in AchievementInfo.allAchievementData.Values)
		{
			if (current.mapid == mapid && current.type == 4)
			{
				if (current.curValue >= current.value || curlayer >= current.index2)
				{
					list.Add(current.index);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Scans every entry of the map. For incomplete entries whose index equals girlid, type 4
	/// counts any action, while type 5 counts only when actionid equals index2. Each match gains
	/// one, and if several complete on the same call, the last one scanned is returned.
	/// </summary>
	public static AchievementInfo AddPaAchievementValue(int mapid, int girlid, int actionid)
	{
		AchievementInfo result = null;
		List<AchievementInfo> mapAchievement = AchievementInfo.GetMapAchievement(mapid);
		for (int i = 0; i < mapAchievement.Count; i++)
		{
			AchievementInfo achievementInfo = mapAchievement[i];
			if (achievementInfo.index == girlid && achievementInfo.curValue < achievementInfo.value)
			{
				if (achievementInfo.type == 4 || (achievementInfo.type == 5 && actionid == achievementInfo.index2))
				{
					achievementInfo.curValue++;
					if (achievementInfo.curValue == achievementInfo.value)
					{
						result = achievementInfo;
					}
					AchievementInfo.allAchievementData[achievementInfo.id] = achievementInfo;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Applies the high-water rule of RefreshLayerAchievement, but moves only incomplete entries
	/// and returns the last one that reaches its target. Example: value 20, curValue 5,
	/// jumpLayercount 25 sets 25, clamps to 20 and returns the entry.
	/// </summary>
	public static AchievementInfo JumpLayerAchCheck(int mapid, int jumpLayercount)
	{
		AchievementInfo result = null;
		List<AchievementInfo> list = new List<AchievementInfo>();
		foreach (AchievementInfo current in AchievementInfo.allAchievementData.Values)
		{
			if (current.mapid == mapid && current.type == 6)
			{
				list.Add(current);
			}
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].curValue < list[i].value && jumpLayercount > list[i].curValue)
			{
				list[i].curValue = jumpLayercount;
				if (list[i].curValue >= list[i].value)
				{
					list[i].curValue = list[i].value;
					result = list[i];
				}
				AchievementInfo.allAchievementData[list[i].id] = list[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Finds the first type-2 entry of the map whose index equals type and whose index2 equals
	/// index, adds one if it is incomplete, and stops there. The entry is returned only when this
	/// call completes it.
	/// </summary>
	public static AchievementInfo StealUnderwearAchCheck(int mapid, int type, int index)
	{
		AchievementInfo result = null;
		foreach (AchievementInfo current in AchievementInfo.allAchievementData.Values)
		{
			if (current.mapid == mapid && current.type == 2 && current.index == type && current.index2 == index)
			{
				if (current.curValue < current.value)
				{
					current.curValue++;
					if (current.curValue == current.value)
					{
						result = current;
					}
					AchievementInfo.allAchievementData[current.id] = current;
				}
				return result;
			}
		}
		return result;
	}

	/// <summary>
	/// Rebuilds all nine working lists for mapid, clearing and reusing any list objects that
	/// already exist. An entry can land in more than one list: type 9 goes to both
	/// curMapLayerValueAch and curMapTotalLayerValueAch. Type 7 entries are collected from every
	/// map regardless of mapid.
	/// </summary>
	public static void SetCurMapTypeAch(int mapid)
	{
		if (AchievementInfo.curMapFindGirlAch == null)
		{
			AchievementInfo.curMapFindGirlAch = new List<AchievementInfo>();
		}
		AchievementInfo.curMapFindGirlAch.Clear();
		if (AchievementInfo.curMapPaPoseAch == null)
		{
			AchievementInfo.curMapPaPoseAch = new List<AchievementInfo>();
		}
		AchievementInfo.curMapPaPoseAch.Clear();
		if (AchievementInfo.curMapUnlockRoleAch == null)
		{
			AchievementInfo.curMapUnlockRoleAch = new List<AchievementInfo>();
		}
		AchievementInfo.curMapUnlockRoleAch.Clear();
		if (AchievementInfo.curMapLayerValueAch == null)
		{
			AchievementInfo.curMapLayerValueAch = new List<AchievementInfo>();
		}
		AchievementInfo.curMapLayerValueAch.Clear();
		if (AchievementInfo.curMapTotalLayerValueAch == null)
		{
			AchievementInfo.curMapTotalLayerValueAch = new List<AchievementInfo>();
		}
		AchievementInfo.curMapTotalLayerValueAch.Clear();
		if (AchievementInfo.curBailRoleAch == null)
		{
			AchievementInfo.curBailRoleAch = new List<AchievementInfo>();
		}
		AchievementInfo.curBailRoleAch.Clear();
		if (AchievementInfo.curOneGamePaValue == null)
		{
			AchievementInfo.curOneGamePaValue = new List<AchievementInfo>();
		}
		AchievementInfo.curOneGamePaValue.Clear();
		if (AchievementInfo.curBreakItemValue == null)
		{
			AchievementInfo.curBreakItemValue = new List<AchievementInfo>();
		}
		AchievementInfo.curBreakItemValue.Clear();
		if (AchievementInfo.curStealGoldValue == null)
		{
			AchievementInfo.curStealGoldValue = new List<AchievementInfo>();
		}
		AchievementInfo.curStealGoldValue.Clear();
		foreach (AchievementInfo current in AchievementInfo.allAchievementData.Values)
		{
			if (current.mapid == mapid && current.type == 1)
			{
				AchievementInfo.curMapFindGirlAch.Add(current);
			}
			if (current.mapid == mapid && current.type == 2)
			{
				AchievementInfo.curMapPaPoseAch.Add(current);
			}
			if (current.mapid == mapid && current.type == 3)
			{
				AchievementInfo.curMapUnlockRoleAch.Add(current);
			}
			if (current.mapid == mapid && (current.type == 8 || current.type == 9))
			{
				AchievementInfo.curMapLayerValueAch.Add(current);
			}
			if (current.type == 7)
			{
				AchievementInfo.curBailRoleAch.Add(current);
			}
			if (current.mapid == mapid && current.type == 6)
			{
				AchievementInfo.curOneGamePaValue.Add(current);
			}
			if (current.mapid == mapid && current.type == 9)
			{
				AchievementInfo.curMapTotalLayerValueAch.Add(current);
			}
			// curStealGoldValue takes type 5 and curBreakItemValue takes type 4, so
			// AddStealGoldValue and AddBreakItemValue update those types.
			if (current.mapid == mapid && current.type == 5)
			{
				AchievementInfo.curStealGoldValue.Add(current);
			}
			if (current.mapid == mapid && current.type == 4)
			{
				AchievementInfo.curBreakItemValue.Add(current);
			}
		}
	}

	/// <summary>
	/// Adds one to each incomplete type-1 entry whose index is girlId. Returns the last one that
	/// reached its target on this call, or null.
	/// </summary>
	public static AchievementInfo AddFindGirlValue(int girlId)
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curMapFindGirlAch.Count; i++)
		{
			if (AchievementInfo.curMapFindGirlAch[i].index == girlId && AchievementInfo.curMapFindGirlAch[i].curValue < AchievementInfo.curMapFindGirlAch[i].value)
			{
				AchievementInfo.curMapFindGirlAch[i].curValue++;
				if (AchievementInfo.curMapFindGirlAch[i].curValue == AchievementInfo.curMapFindGirlAch[i].value)
				{
					result = AchievementInfo.curMapFindGirlAch[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Always starts with 1, then adds the index of each type-1 entry of the map that is complete
	/// or whose index2 is at most curlayer. It reads curMapFindGirlAch, so only the map last passed
	/// to SetCurMapTypeAch can add more; any other mapid yields just 1. Example: index2 3 with
	/// curlayer 3 adds the index even at zero progress.
	/// </summary>
	public static List<int> GetLevelOpenGirl(int mapid, int curlayer)
	{
		List<int> list = new List<int>();
		list.Add(1);
		foreach (AchievementInfo current in AchievementInfo.curMapFindGirlAch)
		{
			if (current.mapid == mapid && current.type == 1)
			{
				if (current.curValue >= current.value || curlayer >= current.index2)
				{
					list.Add(current.index);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Always includes 1, plus the index2 of each completed type-2 entry for girlId on the current
	/// map; duplicates are not removed.
	/// </summary>
	public static List<int> GetOpenPaPose(int girlId)
	{
		List<int> list = new List<int>();
		list.Add(1);
		for (int i = 0; i < AchievementInfo.curMapPaPoseAch.Count; i++)
		{
			if (AchievementInfo.curMapPaPoseAch[i].index == girlId && AchievementInfo.curMapPaPoseAch[i].curValue >= AchievementInfo.curMapPaPoseAch[i].value)
			{
				list.Add(AchievementInfo.curMapPaPoseAch[i].index2);
			}
		}
		return list;
	}

	/// <summary>
	/// Unlike StealUnderwearAchCheck, this counts every incomplete type-2 entry for girlId, not
	/// just one matching pose.
	/// </summary>
	public static AchievementInfo AddPaPoseValue(int girlId)
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curMapPaPoseAch.Count; i++)
		{
			if (AchievementInfo.curMapPaPoseAch[i].index == girlId && AchievementInfo.curMapPaPoseAch[i].curValue < AchievementInfo.curMapPaPoseAch[i].value)
			{
				AchievementInfo.curMapPaPoseAch[i].curValue++;
				if (AchievementInfo.curMapPaPoseAch[i].curValue == AchievementInfo.curMapPaPoseAch[i].value)
				{
					result = AchievementInfo.curMapPaPoseAch[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// For type-3 entries whose index is roleId, layercount works as a high-water mark. On reaching
	/// the target, the role id in index2 joins the player's role list if it is absent. Only in that
	/// case is the list saved and CompleteAchievementAction sent with the achievement id and no
	/// callback.
	/// </summary>
	public static AchievementInfo AddUnloclRoleValue(int roleId, int layercount)
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curMapUnlockRoleAch.Count; i++)
		{
			if (AchievementInfo.curMapUnlockRoleAch[i].curValue < AchievementInfo.curMapUnlockRoleAch[i].value && AchievementInfo.curMapUnlockRoleAch[i].index == roleId && AchievementInfo.curMapUnlockRoleAch[i].curValue < layercount)
			{
				AchievementInfo.curMapUnlockRoleAch[i].curValue = layercount;
				if (AchievementInfo.curMapUnlockRoleAch[i].curValue >= AchievementInfo.curMapUnlockRoleAch[i].value)
				{
					AchievementInfo.curMapUnlockRoleAch[i].curValue = AchievementInfo.curMapUnlockRoleAch[i].value;
					result = AchievementInfo.curMapUnlockRoleAch[i];
					List<int> roleList = PlayDataManger.GetInst().GetRoleList();
					if (!roleList.Contains(AchievementInfo.curMapUnlockRoleAch[i].index2))
					{
						roleList.Add(AchievementInfo.curMapUnlockRoleAch[i].index2);
						PlayDataManger.GetInst().SaveRoleList();
						TEPHPClient.getInstance().CompleteAchievementAction(MapConfig.PlayerData.uid, AchievementInfo.curMapUnlockRoleAch[i].id, null);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Applies the high-water rule to the type 8 and 9 entries of the current map: progress becomes
	/// layercount when that is larger, clamped to the target.
	/// </summary>
	public static AchievementInfo RefreshJumpLayerValue(int layercount)
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curMapLayerValueAch.Count; i++)
		{
			if (AchievementInfo.curMapLayerValueAch[i].curValue < AchievementInfo.curMapLayerValueAch[i].value && AchievementInfo.curMapLayerValueAch[i].curValue < layercount)
			{
				AchievementInfo.curMapLayerValueAch[i].curValue = layercount;
				if (AchievementInfo.curMapLayerValueAch[i].curValue >= AchievementInfo.curMapLayerValueAch[i].value)
				{
					AchievementInfo.curMapLayerValueAch[i].curValue = AchievementInfo.curMapLayerValueAch[i].value;
					result = AchievementInfo.curMapLayerValueAch[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Adds one per call to every incomplete type-9 entry. A type-9 entry can therefore also be
	/// moved by RefreshJumpLayerValue, since both write the same object.
	/// </summary>
	public static AchievementInfo RefreshTotalJumpLayerValue()
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curMapTotalLayerValueAch.Count; i++)
		{
			if (AchievementInfo.curMapTotalLayerValueAch[i].curValue < AchievementInfo.curMapTotalLayerValueAch[i].value)
			{
				AchievementInfo.curMapTotalLayerValueAch[i].curValue++;
				if (AchievementInfo.curMapTotalLayerValueAch[i].curValue >= AchievementInfo.curMapTotalLayerValueAch[i].value)
				{
					AchievementInfo.curMapTotalLayerValueAch[i].curValue = AchievementInfo.curMapTotalLayerValueAch[i].value;
					result = AchievementInfo.curMapTotalLayerValueAch[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Counts one for each incomplete type-7 entry whose index is roleid, across all maps, because
	/// SetCurMapTypeAch does not filter that type by map.
	/// </summary>
	public static AchievementInfo BailRoleValue(int roleid)
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curBailRoleAch.Count; i++)
		{
			if (AchievementInfo.curBailRoleAch[i].index == roleid && AchievementInfo.curBailRoleAch[i].curValue < AchievementInfo.curBailRoleAch[i].value)
			{
				AchievementInfo.curBailRoleAch[i].curValue++;
				if (AchievementInfo.curBailRoleAch[i].curValue >= AchievementInfo.curBailRoleAch[i].value)
				{
					AchievementInfo.curBailRoleAch[i].curValue = AchievementInfo.curBailRoleAch[i].value;
					result = AchievementInfo.curBailRoleAch[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// paValue acts as a best-so-far value for the type-6 entries: progress only moves up to it,
	/// clamped to the target.
	/// </summary>
	public static AchievementInfo OneGamePaValue(int paValue)
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curOneGamePaValue.Count; i++)
		{
			if (AchievementInfo.curOneGamePaValue[i].curValue < AchievementInfo.curOneGamePaValue[i].value && AchievementInfo.curOneGamePaValue[i].curValue < paValue)
			{
				AchievementInfo.curOneGamePaValue[i].curValue = paValue;
				if (AchievementInfo.curOneGamePaValue[i].curValue >= AchievementInfo.curOneGamePaValue[i].value)
				{
					AchievementInfo.curOneGamePaValue[i].curValue = AchievementInfo.curOneGamePaValue[i].value;
					result = AchievementInfo.curOneGamePaValue[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Adds one to every incomplete type-4 entry of the current map; no argument selects among
	/// them.
	/// </summary>
	public static AchievementInfo AddBreakItemValue()
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curBreakItemValue.Count; i++)
		{
			if (AchievementInfo.curBreakItemValue[i].curValue < AchievementInfo.curBreakItemValue[i].value)
			{
				AchievementInfo.curBreakItemValue[i].curValue++;
				if (AchievementInfo.curBreakItemValue[i].curValue >= AchievementInfo.curBreakItemValue[i].value)
				{
					AchievementInfo.curBreakItemValue[i].curValue = AchievementInfo.curBreakItemValue[i].value;
					result = AchievementInfo.curBreakItemValue[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Adds amount to every incomplete type-5 entry and clamps. Example: value 500, curValue 450,
	/// amount 80 gives 530, which is clamped to 500 and returned.
	/// </summary>
	public static AchievementInfo AddStealGoldValue(int amount)
	{
		AchievementInfo result = null;
		for (int i = 0; i < AchievementInfo.curStealGoldValue.Count; i++)
		{
			if (AchievementInfo.curStealGoldValue[i].curValue < AchievementInfo.curStealGoldValue[i].value)
			{
				AchievementInfo.curStealGoldValue[i].curValue += amount;
				if (AchievementInfo.curStealGoldValue[i].curValue >= AchievementInfo.curStealGoldValue[i].value)
				{
					AchievementInfo.curStealGoldValue[i].curValue = AchievementInfo.curStealGoldValue[i].value;
					result = AchievementInfo.curStealGoldValue[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// When the key is missing, writes defaultValue so the key exists next time and returns it
	/// unchanged; otherwise returns the stored int.
	/// </summary>
	public static int GetValue(string key, int defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			AchievementInfo.SaveValue(key, defaultValue);
		}
		else
		{
			defaultValue = PlayerPrefs.GetInt(key);
		}
		return defaultValue;
	}

	public static void SaveValue(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void SaveData()
	{
		PlayerPrefs.Save();
	}
}
