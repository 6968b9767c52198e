/*
 * Loads map definitions once from a JSON resource into a static list. It offers linear lookups by
 * id or by index, plus the subset with isopen equal to 1. Lookups return null on a miss and need
 * InitAllMapInfo to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapInfo
{
	public static List<MapInfo> allMapInfo = null;
	public int id;
	public string icon;
	public string name;
	public int frontid;
	public int backid;
	public int isopen;
	public int index;

	public static void InitAllMapInfo()
	{
		// A repeated call returns early and keeps the first load.
		if (MapInfo.allMapInfo == null)
		{
			MapInfo.allMapInfo = new List<MapInfo>();
		}
		else
		{
			return;
		}
		TextAsset textAsset = (TextAsset)Resources.Load("data_common/mapinfo");
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
		for (int i = 0; i < jsonData.Count; i++)
		{
			MapInfo mapInfo = new MapInfo();
			mapInfo.id = (int)jsonData[i]["id"];
			mapInfo.name = jsonData[i]["name"].ToString();
			mapInfo.icon = jsonData[i]["icon"].ToString();
			mapInfo.frontid = (int)jsonData[i]["frontid"];
			mapInfo.backid = (int)jsonData[i]["backid"];
			mapInfo.isopen = (int)jsonData[i]["isopen"];
			mapInfo.index = (int)jsonData[i]["index"];
			MapInfo.allMapInfo.Add(mapInfo);
		}
	}

	public static MapInfo GetMapInfo(int id)
	{
		for (int i = 0; i < MapInfo.allMapInfo.Count; i++)
		{
			if (MapInfo.allMapInfo[i].id == id)
			{
				return MapInfo.allMapInfo[i];
			}
		}
		return null;
	}

	/// <summary>
	/// index is matched as a field value, not as a list position, and the first match wins.
	/// </summary>
	public static MapInfo GetMapInfoByIndex(int index)
	{
		for (int i = 0; i < MapInfo.allMapInfo.Count; i++)
		{
			if (MapInfo.allMapInfo[i].index == index)
			{
				return MapInfo.allMapInfo[i];
			}
		}
		return null;
	}

	public static List<MapInfo> GetOpenMapInfos()
	{
		List<MapInfo> list = new List<MapInfo>();
		for (int i = 0; i < MapInfo.allMapInfo.Count; i++)
		{
			if (MapInfo.allMapInfo[i].isopen == 1)
			{
				list.Add(MapInfo.allMapInfo[i]);
			}
		}
		return list;
	}
}
