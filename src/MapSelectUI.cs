/*
 * A map and achievement picker built on two recycled grids. The map grid shows every map with its
 * lock and selection state, and the achievement grid shows the chosen map's achievements with
 * their progress. Each grid calls back with an index and a transform to fill, and the callbacks
 * read curMapAchList or MapInfo by that index. Clicking an open map makes it current, saves it and
 * rebuilds the achievement list. When all of the current map's achievements are done, that rebuild
 * also unlocks the map named by backid, as long as that map's isopen flag is 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapSelectUI : UIPage
{
    public UIButton Close_Btn;
    public Transform MapList;
    public ScrollRect mapScrollRect;
    public InfinityGridLayoutGroup mapLayoutList;
    public ScrollRect achScrollRect;
    public InfinityGridLayoutGroup achievementList;
    /// <summary>
    /// Filled by RefreshAchievementList and read by index in UpdateAchChildrenCallBack, so it must
    /// be set before the grid asks for items.
    /// </summary>
    public List<AchievementInfo> curMapAchList;
    /// <summary>
    /// Lets OnEnable skip refreshing until Start has loaded the current map and registered the
    /// callbacks, since OnEnable runs before Start on the first enable.
    /// </summary>
    private bool isInit = false;
    public Text txtCompleteProgress;
    public int m_curMapId = 1;
    private Transform m_tCurSelectMap;

	void Start ()
	{
        Close_Btn.onClick = delegate(GameObject go)
        {
            UIManger.M_Instance.CloseUI<MapSelectUI>();
            if (GameManger.M_Instance.inParpareGame())
            {
                UIManger.M_Instance.GetUI<LoadingUI>().openLoadView();
            }
            GameManger.M_Instance.resumeGame();
        };
        // The saved map is loaded before the first refresh, which reads m_curMapId.
        m_curMapId = PlayDataManger.GetInst().GetCurMapId();
        achievementList.addCallback(UpdateAchChildrenCallBack);
        RefreshAchievementList();

	    RefreshMapList();
        mapLayoutList.addCallback(UpdateMapChildrenCallBack);
        isInit = true;
	}

    void OnEnable()
    {
        if (isInit)
        {
            RefreshAchievementList();
            RefreshMapList();
        }
    }

    private void RefreshAchievementList()
    {
        int completeNum = 0;
        curMapAchList = AchievementInfo.GetMapAchievement(m_curMapId);
        for (int i = 0; i < curMapAchList.Count; i++)
        {
            // An achievement counts as done once curValue reaches value, so 2 done out of 3 gives
            // the text 2/3.
            if (curMapAchList[i].curValue >= curMapAchList[i].value)
                completeNum++;
        }
        txtCompleteProgress.text = string.Empty + completeNum + "/" + curMapAchList.Count;
        List<int> openMapIds = PlayDataManger.GetInst().GetOpenMapIdList();
        MapInfo curMap = MapInfo.GetMapInfo(m_curMapId);
        // The next map unlocks only when every achievement is done, the map is not already open
        // and its isopen is 1. An empty list counts as all done, because 0 equals 0.
        if (completeNum == curMapAchList.Count && !openMapIds.Contains(curMap.backid) && MapInfo.GetMapInfo(curMap.backid).isopen == 1)
        {
            openMapIds.Add(curMap.backid);
            PlayDataManger.GetInst().SaveOpenMapIdList();
        }
        achievementList.SetGroupInfo(curMapAchList.Count, 3, 7, achScrollRect, achievementList.transform,
            achievementList.transform);
    }

    private void UpdateAchChildrenCallBack(GameObject go, int index, Transform tran)
    {
        SetAchItemView(index, tran, curMapAchList[index]);
    }

    private void SetAchItemView(int index, Transform tran, AchievementInfo data)
    {
        Image achIcon = tran.Find("Icon").GetComponent<Image>();
        achIcon.sprite = ResLoadManger.M_Instance.LoadRes("Icon/Achievement/icon_" + data.id, typeof(Sprite)) as Sprite;
        Text txtAchDesc = tran.Find("Desc").GetComponent<Text>();
        GameObject achDoneBg = tran.Find("Bg").gameObject;
        GameObject achNotDonebg = tran.Find("UnCompleteBg").gameObject;
        Text txtAchName = tran.Find("Name").GetComponent<Text>();
        GameObject achProgressBar = tran.Find("ProgressBar").gameObject;
        Slider achSlider = tran.Find("ProgressBar/Slider").GetComponent<Slider>();
        GameObject sliderFill = achSlider.transform.Find("Fill Area").gameObject;
        GameObject achCompleteFlag = tran.Find("CompleteFlag").gameObject;
        Text txtAchProgress = tran.Find("ProgressBar/Value").GetComponent<Text>();
        txtAchDesc.text = data.desc;
        txtAchName.text = data.name;
        // The fill area is hidden at zero progress instead of relying on the slider value alone.
        sliderFill.SetActive(data.curValue != 0);
        // Multiplying by 1.0f forces float division, so 2 of 5 gives 0.4 instead of integer 0.
        achSlider.value = data.curValue * 1.0f / data.value;
        txtAchProgress.text = string.Empty + data.curValue + "/" + data.value;
        // The bar shows only while the achievement is unfinished. Once curValue reaches value, the
        // done background, the complete flag and the grey description replace it.
        achProgressBar.SetActive(data.curValue < data.value);
        achDoneBg.SetActive(data.curValue >= data.value);
        achNotDonebg.SetActive(data.curValue < data.value);
        achCompleteFlag.SetActive(data.curValue >= data.value);
        if (data.curValue >= data.value)
        {
            txtAchDesc.color = new Color(0.4f, 0.4f, 0.4f);
        }
        else
        {
            txtAchDesc.color = new Color(1, 1, 1);
        }
    }

    private void RefreshMapList()
    {
        // Gives every entry in allMapInfo a slot.
        mapLayoutList.SetGroupInfo(MapInfo.allMapInfo.Count, 3, 3, mapScrollRect, mapLayoutList.transform, mapLayoutList.transform);
    }


    private void UpdateMapChildrenCallBack(GameObject go, int index, Transform tran)
    {
        MapInfo info = MapInfo.GetMapInfoByIndex(index);
        if (info != null)
        {
            SetMapItemView(index, tran, info);
        }
        else
        {
            // A slot with no map at its index is hidden.
            go.SetActive(false);
        }
    }

    private void SetMapItemView(int index, Transform tran, MapInfo info)
    {
        // Stores the map id in the object name, which MapIconClick parses back with int.Parse.
        tran.name = info.id.ToString();
        Transform tUi = tran.Find("Content");
        UIButton btn = tran.GetComponent<UIButton>();
        btn.onClick = MapIconClick;
        Image icon = tUi.Find("Icon").GetComponent<Image>();
        icon.sprite = ResLoadManger.M_Instance.LoadRes("Icon/Map/" + info.icon, typeof(Sprite)) as Sprite;
        Text txtTitle = tUi.Find("Name").GetComponent<Text>();
        txtTitle.text = info.name;
        List<int> openMapIds = PlayDataManger.GetInst().GetOpenMapIdList();
        GameObject lockMask = tUi.Find("LockMask").gameObject;
        // The lock visuals follow the saved open list, while the icon and mask colour below follow
        // the map's own isopen flag.
        if (openMapIds.Contains(info.id))
        {
            lockMask.SetActive(false);
            tUi.Find("Lock").gameObject.SetActive(false);
        }
        else
        {
            lockMask.SetActive(true);
            tUi.Find("Lock").gameObject.SetActive(true);
        }
        // The current map's content is scaled to 1.3 and remembered, so a later click can shrink
        // it back.
        if (m_curMapId == info.id)
        {
            tUi.localScale = new Vector3(1.3f, 1.3f, 1f);
            m_tCurSelectMap = tran;
        }
        else
        {
            tUi.localScale = Vector3.one;
        }

        if (info.isopen == 1)
        {
            icon.gameObject.SetActive(true);
            lockMask.GetComponent<Image>().color = new Color(0, 0, 0, 0.62f);
        }
        else
        {
            icon.gameObject.SetActive(false);
            lockMask.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    void MapIconClick(GameObject go)
    {
        // Ignores clicks on the map already selected and on maps missing from the open list.
        if (m_tCurSelectMap == go.transform || !PlayDataManger.GetInst().GetOpenMapIdList().Contains(int.Parse(go.name)))
            return;
        // m_tCurSelectMap stays null until a slot for the current map has been drawn.
        if (m_tCurSelectMap != null)
            m_tCurSelectMap.Find("Content").localScale = Vector3.one;
        m_tCurSelectMap = go.transform;
        m_tCurSelectMap.Find("Content").localScale = new Vector3(1.3f, 1.3f, 1f);
        m_curMapId = int.Parse(go.name);
        // Saves the choice before rebuilding the achievement list for the new map.
        PlayDataManger.GetInst().SetCurMapId(m_curMapId);
        RefreshAchievementList();
    }
    
}
