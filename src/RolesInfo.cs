/*
 * Loads role definitions once from a JSON resource into a static list, then looks them up by id or
 * by whether their map is open for the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleItem
{
	public int id;
	public string name;
	public int mapid;
	public string icon;
	public int price;
	public int[] arresttime;
}

public class RolesInfo
{
	public static List<RoleItem> allRolesData = null;

	public static void InitRolesInfo()
	{
		if (RolesInfo.allRolesData == null)
		{
			RolesInfo.allRolesData = new List<RoleItem>();
		}
		else
		{
			return;
		}
		TextAsset textAsset = (TextAsset)Resources.Load("data_common/roles");
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
		for (int i = 0; i < jsonData.Count; i++)
		{
			RoleItem roleItem = new RoleItem();
			roleItem.arresttime = new int[5];
			roleItem.id = (int)jsonData[i]["id"];
			roleItem.name = jsonData[i]["name"].ToString();
			roleItem.icon = jsonData[i]["icon"].ToString();
			roleItem.mapid = (int)jsonData[i]["mapid"];
			roleItem.price = (int)jsonData[i]["price"];
			// arresttime is a '|'-separated string. Exactly the first five parts are parsed, so
			// fewer parts or a non-integer part throws, and any extra parts are ignored.
			string[] arrestParts = jsonData[i]["arresttime"].ToString().Split(new char[]
			{
				'|'
			});
			for (int j = 0; j < 5; j++)
			{
				roleItem.arresttime[j] = int.Parse(arrestParts[j]);
			}
			RolesInfo.allRolesData.Add(roleItem);
		}
	}

	public static RoleItem getRoleInfo(int id)
	{
		for (int i = 0; i < RolesInfo.allRolesData.Count; i++)
		{
			if (RolesInfo.allRolesData[i].id == id)
			{
				return RolesInfo.allRolesData[i];
			}
		}
		// A missing id yields a fresh RoleItem with id 0, null strings and a null arresttime,
		// rather than null.
		return new RoleItem();
	}

	public static List<RoleItem> GetOpenRoleList()
	{
		List<RoleItem> list = new List<RoleItem>();
		// Keeps the roles whose mapid appears in the player's open map ids from PlayDataManger, in
		// file order.
		List<int> openMapIdList = PlayDataManger.GetInst().GetOpenMapIdList();
		for (int i = 0; i < RolesInfo.allRolesData.Count; i++)
		{
			if (openMapIdList.Contains(RolesInfo.allRolesData[i].mapid))
			{
				list.Add(RolesInfo.allRolesData[i]);
			}
		}
		return list;
	}
}
