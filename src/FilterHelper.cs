using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Banned-word check for player names (list in Resources/bannedwords.txt, one word a line) and
/// random default names.
/// </summary>
public class FilterHelper
{
    private static FilterHelper m_instance;
    private List<string> bannedWords = new List<string>();
    private static readonly string[] NameHead = { "快乐", "勇敢", "机灵", "淡定", "飞奔", "无敌" };
    private static readonly string[] NameTail = { "小猫", "少年", "行者", "蜗牛", "大叔", "老王" };

    public static FilterHelper Manager()
    {
        if (m_instance == null)
        {
            m_instance = new FilterHelper();
        }
        return m_instance;
    }

    private FilterHelper()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("bannedwords");
        foreach (string line in textAsset.text.Split('\n'))
        {
            string word = line.Trim().ToLowerInvariant();
            if (word.Length > 0)
            {
                bannedWords.Add(word);
            }
        }
    }

    /// <summary>
    /// e.g. "快乐小猫27": at most 14 UTF-8 bytes, inside the 20-byte name limit.
    /// </summary>
    public string getRandomName()
    {
        return NameHead[StaticDataManger.getRandomNum(0, NameHead.Length)] + NameTail[StaticDataManger.getRandomNum(0, NameTail.Length)] + StaticDataManger.getRandomNum(10, 100);
    }

    /// <summary>
    /// True when the text holds a banned word (case-insensitive). With replace set, every banned
    /// word in the text is masked with '*'.
    /// </summary>
    public bool IsStFilter(ref string text, bool replace)
    {
        bool found = false;
        string lower = text.ToLowerInvariant();
        foreach (string word in bannedWords)
        {
            int index = lower.IndexOf(word, StringComparison.Ordinal);
            while (index >= 0)
            {
                if (!replace)
                {
                    return true;
                }
                found = true;
                string mask = new string('*', word.Length);
                text = text.Substring(0, index) + mask + text.Substring(index + word.Length);
                lower = lower.Substring(0, index) + mask + lower.Substring(index + word.Length);
                index = lower.IndexOf(word, index + word.Length, StringComparison.Ordinal);
            }
        }
        return found;
    }
}
