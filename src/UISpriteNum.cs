using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number as one sprite Image per character, each a direct child of this transform.
/// NumString holds the text shown ("123", "+5", "12.34"). The special style (red) marks a
/// countdown at 10 s or less.
/// </summary>
public class UISpriteNum : MonoBehaviour
{
    // Digits sit this far apart, left to right.
    public float CharWidth = 30;

    public string NumString { get; private set; }

    private bool m_isSpecialNum;

    public bool IsSpecialNum
    {
        set
        {
            if (m_isSpecialNum == value)
                return;
            m_isSpecialNum = value;
            ApplyColor();
        }
    }

    public void setNumString(int num)
    {
        ShowString(num.ToString());
    }

    public void setAddNumString(int num)
    {
        ShowString("+" + num);
    }

    public void setTimeString(int seconds, int hundredths)
    {
        ShowString(seconds + "." + hundredths.ToString("00"));
    }

    void ShowString(string str)
    {
        string old = NumString ?? string.Empty;
        NumString = str;
        for (int i = 0; i < str.Length; i++)
        {
            Image img;
            if (i < transform.childCount)
            {
                img = transform.GetChild(i).GetComponent<Image>();
            }
            else
            {
                GameObject go = new GameObject();
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(i * CharWidth, 0, 0);
                img = go.AddComponent<Image>();
            }
            img.gameObject.SetActive(true);
            // Only a changed character loads its sprite again.
            if (i >= old.Length || old[i] != str[i] || img.sprite == null)
            {
                img.gameObject.name = str[i].ToString();
                img.sprite = Resources.Load<Sprite>("UIPrefab/num/" + SpriteName(str[i]));
            }
        }
        for (int i = str.Length; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(false);
        ApplyColor();
    }

    static string SpriteName(char c)
    {
        if (c == '+')
            return "add";
        if (c == '.')
            return "dot";
        return c.ToString();
    }

    void ApplyColor()
    {
        int count = NumString == null ? 0 : NumString.Length;
        for (int i = 0; i < count && i < transform.childCount; i++)
            transform.GetChild(i).GetComponent<Image>().color = m_isSpecialNum ? new Color(1, 0, 0, 1) : new Color(1, 1, 1, 1);
    }
}
