/*
 * Loads text entries once from a JSON resource into a static dictionary keyed by strkey, holding
 * the Chinese and English strings for each key.
 */
using System.Collections.Generic;
using UnityEngine;

public class StringInfo
{
	public static Dictionary<string, StringItem> allStringData = null;

	public static void InitStringInfo()
	{
		if (StringInfo.allStringData == null)
		{
			StringInfo.allStringData = new Dictionary<string, StringItem>();
		}
		else
		{
			return;
		}
		TextAsset textAsset = (TextAsset)Resources.Load("data_common/stringconfig");
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
		for (int i = 0; i < jsonData.Count; i++)
		{
			StringItem stringItem = new StringItem();
			stringItem.strkey = jsonData[i]["strkey"].ToString();
			stringItem.strCn = jsonData[i]["chinese"].ToString();
			stringItem.strEn = jsonData[i]["english"].ToString();
			// Add throws on a repeated strkey, so keys must be unique in the file.
			StringInfo.allStringData.Add(stringItem.strkey, stringItem);
		}
	}
}
