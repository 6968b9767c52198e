/*
 * Opens and closes UI pages drawn from UIViewList and keeps the open ones in UICurrentList as a
 * stack, with the last entry on top. Opening a page when two or more are already stacked hides the
 * previous top. The blur effect MapEffect is on while two or more pages are stacked. M_Instance is
 * set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIManger : MonoBehaviour
{
    public static UIManger M_Instance;
    private List<UIPage> UICurrentList;
    public RapidBlurEffect MapEffect;
    public List<UIPage> UIViewList;

    void Awake()
    {
        M_Instance = this;
        UICurrentList = new List<UIPage>();
    }

	// Use this for initialization
	void Start () {
		
	}
    /// <summary>
    /// 获取一个ui
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetUI<T>()
    {
        // Matches the exact runtime type, so a subclass of T is not found. Returns default(T) when
        // nothing matches.
        UIPage page = UIViewList.Find((element)=> {
            return element.GetType()==typeof(T);
        });

        

        if (page != null)
        {
            return (T)System.Convert.ChangeType(page, typeof(T));
        }
        return default(T);
    }
    public T OpenUI<T>(bool InQuene = true)
    {
       
        if (InQuene)//是否加入栈中，加入栈中的意味着需要排斥其他界面
        {
            // With one page stacked, that page stays visible under the new one. For example, [A]
            // then B shows both A and B, and opening C after that hides B. When InQuene is false,
            // nothing is hidden and the stack is left alone.
            if (UICurrentList.Count > 1)//如果已经存在两个界面压着则
            {
                //改变最后一个UI的状态
                int lastIndex = UICurrentList.Count - 1;
                UICurrentList[lastIndex].gameObject.SetActive(false);
            }
        }
        // T must be in UIViewList; otherwise page is null and the next lines throw.
        T ui = this.GetUI<T>();
        UIPage page = ui as UIPage;
        page.gameObject.gameObject.SetActive(true);
        page.InitUI();
        if (InQuene)
        {
            int index = UICurrentList.IndexOf(page);
            if (index == -1)
            {
                UICurrentList.Add(page);
            }
            else
            {
                // Reopening a stacked page moves it to the top instead of adding it twice.
                UICurrentList.RemoveAt(index);
                UICurrentList.Add(page);
            }
            //如果不少于2个界面则开启背景图的状态
            if (UICurrentList.Count >= 2 && !MapEffect.enabled) {
                MapEffect.enabled = true;
            }

        }
        return ui;
    }
    public void CloseUI<T>()
    {
        UIPage cui = UICurrentList.Find((element) => {
            return element.GetType() == typeof(T);
        });
        if(cui!=null)
        {
            cui.CloseUI();
            cui.gameObject.SetActive(false);
            UICurrentList.Remove(cui);
            if (UICurrentList.Count > 0)
            {
                // Shows the page that is now on top. For example, closing C from [A,B,C] shows B
                // again.
                UICurrentList[UICurrentList.Count - 1].gameObject.SetActive(true);
            }
            if (UICurrentList.Count == 1) {
                MapEffect.enabled = false;
            }
        }
        else
        {
            // A page that is not on the stack is only hidden, and its CloseUI is not called.
            cui = this.GetUI<T>() as UIPage;
            cui.gameObject.SetActive(false);
        }
    }


    public void closeAllUI()
    {
        // i stays at 1 because RemoveAt shifts the next page into that slot. The page at index 0
        // stays on the stack, and CloseUI is not called on the pages removed.
        for (int i = 1; i < UICurrentList.Count; ) {
            UICurrentList[i].gameObject.SetActive(false);
            UICurrentList.RemoveAt(i);
        }
        MapEffect.enabled = false;
    }
	
}
