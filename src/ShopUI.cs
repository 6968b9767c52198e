/*
 * Runs the skin shop as a recycling grid of role cells. RefreshRoleList reloads the owned roles,
 * the selected role and the open roles, clears the view caches and hands the role count to the
 * grid. The grid then calls UpdateRoleChildrenCallBack for each cell. SetRoleItemView reuses or
 * builds a RoleBuyItem for the cell and sets its bought, arrested and selected state. Owned roles
 * that are still arrested go into m_arrestRoleList, and one coroutine counts them down each
 * second. Buy, select and ad-release clicks read the role id back from the cell's transform name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using command;
using Random = UnityEngine.Random;

public class ShopUI : UIPage
{
    // UI组件
    // 左侧边栏
    public UIButton Close_Btn;
    //购买皮肤
    public ScrollRect m_roleBuyRect;
    /// <summary>
    /// Recycling grid; through the callback added in Start it passes a cell index and transform to
    /// UpdateRoleChildrenCallBack for binding.
    /// </summary>
    public InfinityGridLayoutGroup RoleBuyList;
    public Transform tRoleBuyList;

    //皮肤购买中
    public int buyRoleId;
    /// <summary>
    /// View whose select flag is on; RoleSelectClick turns it off before moving the flag.
    /// </summary>
    private RoleBuyItem m_CurSelectItem;
    //click free role
    private int adsFreeRoleId;
    //select role id
    private int m_selectRoleId;
    //已购买皮肤
    private List<int> m_roleIDList;
    //展示皮肤
    private List<RoleItem> openRoleList;
    //抓捕cd中
    private bool m_isArrestCD;
    //已展示的皮肤
    private List<RoleBuyItem> m_showItemList;
    //被抓捕和购买的皮肤
    private List<RoleBuyItem> m_arrestRoleList;

    /// <summary>
    /// View handles for one grid cell, found once by child names and reused while the entry stays
    /// in m_showItemList. id is the bound role, and arrestCdTime is the time left, lowered by one
    /// per coroutine tick.
    /// </summary>
    class RoleBuyItem
    {
        public int id;
        //item
        public Transform tItem;
        //icon
        public Image imgRoleIcon;
        //警戒线
        public GameObject goArrestBack;
        public GameObject goArrestFront;
        //遮罩层
        public GameObject goMask;
        //name
        public Text txtName;
        //价格
        public GameObject goPricePanel;
        public Text txtPrice;
        //选中
        public GameObject goSelectFlag;
        //抓捕时间
        public GameObject goArrestPanel;
        public Text txtArrestCd;
        public long arrestCdTime;
        public GameObject goArrestFlagPanel;
        /// <summary>
        /// Children of ArrestFlag in order. For an arrest count N, SetRoleItemView turns on the
        /// first N and touches indices up to 4, so at least five are expected.
        /// </summary>
        public List<GameObject> arrestFlags;
    }

    void Start()
    {
        Close_Btn.onClick = delegate (GameObject go)
        {
            //关闭ui
            UIManger.M_Instance.CloseUI<ShopUI>();
            // Before a game has started, closing the shop also opens the loading view; resumeGame
            // runs in both cases.
            if (GameManger.M_Instance.inParpareGame())
            {
                //打开loading ui
                UIManger.M_Instance.GetUI<LoadingUI>().openLoadView();
            }
            //继续游戏
            GameManger.M_Instance.resumeGame();
        };
        //加载皮肤回调
        RoleBuyList.addCallback(UpdateRoleChildrenCallBack);
    }

    //创建皮肤回调
    private void UpdateRoleChildrenCallBack(GameObject go, int index, Transform tran)
    {
        // Indices past the last open role hide the cell.
        if (index < openRoleList.Count)
        {
            SetRoleItemView(index, tran, openRoleList[index]);
        }
        else
        {
            tran.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// set skin item data and state (bought, arrested, selected)
    /// </summary>
    /// <param name="index">skin position</param>
    /// <param name="tran">skin in prefab(itembase.prefab)</param>
    /// <param name="roleItem">role skin list and base data</param>
    private void SetRoleItemView(int index, Transform tran, RoleItem roleItem)
    {
        RoleBuyItem item = null;
        //当前时间戳
        long curTimeStamp = DateTimeUtil.GetTimeStamp(DateTime.Now);
        // A cell's name holds the id of the role it last showed, and "0" marks a cell not yet
        // bound. A bound cell is removed from the countdown list because it may now show another
        // role. Its cached view is reused if it is still in m_showItemList.
        if (tran.name != "0")
        {
            int roleid = int.Parse(tran.name);
            RemoveArrestItem(roleid);
            item = GetShowItem(roleid);
        }
        // No cached view, either for a new cell or after RefreshRoleList cleared the caches. Every
        // child is found by name, the view is added to m_showItemList, and three click handlers
        // are attached, each reading the role id back from the cell name.
        if (item == null)
        {
            item = new RoleBuyItem();
            item.tItem = tran.transform;
            //icon
            var iconPanelTran = item.tItem.Find("IconPanel");
            item.imgRoleIcon = iconPanelTran.Find("Icon").GetComponent<Image>();
            item.goArrestBack = iconPanelTran.Find("ArrestBack").gameObject;
            item.goArrestFront = iconPanelTran.Find("ArrestFront").gameObject;
            item.arrestFlags = new List<GameObject>();
            item.goArrestFlagPanel = iconPanelTran.Find("ArrestFlag").gameObject;
            for (int i = 0; i < item.goArrestFlagPanel.transform.childCount; i++)
            {
                item.arrestFlags.Add(item.goArrestFlagPanel.transform.GetChild(i).gameObject);
            }
            //name
            item.txtName = iconPanelTran.Find("Name").GetComponent<Text>();
            //mask
            item.goMask = iconPanelTran.Find("Mask").gameObject;
            //selected
            item.goSelectFlag = iconPanelTran.Find("SelectFlag").gameObject;
            //buy prize
            item.goPricePanel = item.tItem.Find("PricePanel").gameObject;
            item.txtPrice = item.goPricePanel.transform.Find("Text").GetComponent<Text>();
            //arrest
            item.goArrestPanel = item.tItem.Find("ArrestPanel").gameObject;
            item.txtArrestCd = item.goArrestPanel.transform.Find("CD").GetComponent<Text>();

            m_showItemList.Add(item);
            //被抓捕免费
            item.goArrestPanel.GetComponent<UIButton>().onClick = RoleArrestClearCdClick;
            //选择皮肤
            iconPanelTran.GetComponent<UIButton>().onClick = RoleSelectClick;
            //皮肤购买
            item.goPricePanel.GetComponent<UIButton>().onClick = RoleBuyItemClick;
        }

        //item data
        item.id = roleItem.id;
        // Naming the cell with the role id is what lets later rebinds and all three click handlers
        // find the role.
        item.tItem.name = roleItem.id.ToString();
        item.imgRoleIcon.sprite = ResLoadManger.M_Instance.LoadRes("Icon/Role/laowang_" + roleItem.id, typeof(Sprite)) as Sprite;
        item.txtName.text = roleItem.name;
        item.txtPrice.text = roleItem.price.ToString();
        //判断角色是否已购买
        if (m_roleIDList.Contains(roleItem.id))
        {
            item.goMask.SetActive(false);
            item.goPricePanel.SetActive(false);

            long[] arrestInfo = PlayDataManger.GetInst().GetRoleArrestInfo(roleItem.id);
            // arrestInfo[0] is an arrest count, used as a 1-based index into arresttime, and
            // arrestInfo[1] is the arrest time stamp. The role stays held while the elapsed time
            // is under that entry.
            if (arrestInfo[0] != 0 && arrestInfo[1] != 0 && curTimeStamp - arrestInfo[1] < roleItem.arresttime[(int)(arrestInfo[0] - 1)])
            {
                //皮肤被捕获
                item.arrestCdTime = roleItem.arresttime[(int)(arrestInfo[0] - 1)] - (curTimeStamp - arrestInfo[1]);
                m_arrestRoleList.Add(item);

                item.goArrestFlagPanel.SetActive(true);
                for (int i = 0; i < arrestInfo[0]; i++)
                {
                    item.arrestFlags[i].SetActive(true);
                }
                // Flags past the count are turned off up to five, which clears flags a previous
                // role left on in this reused cell.
                if (arrestInfo[0] < 5)
                {
                    for (int i = (int)arrestInfo[0]; i < 5; i++)
                    {
                        item.arrestFlags[i].SetActive(false);
                    }
                }
                item.goArrestPanel.SetActive(true);
                item.goArrestBack.SetActive(true);
                item.goArrestFront.SetActive(true);

                // The countdown is started only when none is running, so one loop serves every
                // arrested cell.
                if (!m_isArrestCD)
                    StartCoroutine("UpdateArrestRoleCdTime");
            }
            else
            {
                // Owned with the arrest time over, or never arrested: all arrest visuals are
                // turned off, which matters because cells are reused.
                item.goArrestFlagPanel.SetActive(false);
                item.goArrestPanel.SetActive(false);
                item.goArrestBack.SetActive(false);
                item.goArrestFront.SetActive(false);
            }
        }
        else
        {
            // Not owned: the mask and price panel show, and the arrest visuals are hidden.
            item.goArrestFlagPanel.SetActive(false);
            item.goMask.SetActive(true);
            item.goPricePanel.SetActive(true);
            item.goArrestPanel.SetActive(false);
            item.goArrestBack.SetActive(false);
            item.goArrestFront.SetActive(false);
        }
        //判断是否被选择
        if (m_selectRoleId == roleItem.id)
        {
            // The selected role's view is remembered so RoleSelectClick can clear its flag later.
            m_CurSelectItem = item;
        }
        item.goSelectFlag.SetActive(m_selectRoleId == roleItem.id);
    }

    public override void InitUI()
    {
        base.InitUI();
        // 刷新皮肤列表
        RefreshRoleList();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        // Stops the countdown coroutine. The m_isArrestCD flag stays true afterwards, until
        // RefreshRoleList clears it when the shop opens again.
        StopAllCoroutines();
    }

    /**
	 * 刷新角色列表
	 */
    private void RefreshRoleList()
    {
        // Stops a running countdown and clears both caches, so every cell is rebuilt and its
        // arrest state worked out again on its next binding. The owned list, the selection and the
        // open roles are reloaded before the grid gets the role count.
        StopAllCoroutines();
        m_isArrestCD = false;
        if (m_arrestRoleList == null) m_arrestRoleList = new List<RoleBuyItem>();
        m_arrestRoleList.Clear();
        if (m_showItemList == null) m_showItemList = new List<RoleBuyItem>();
        m_showItemList.Clear();
        m_roleIDList = PlayDataManger.GetInst().GetRoleList();
        m_selectRoleId = PlayDataManger.GetInst().GetSelectRoleID();
        openRoleList = RolesInfo.GetOpenRoleList();
        RoleBuyList.SetGroupInfo(openRoleList.Count, 3, 15, m_roleBuyRect, RoleBuyList.transform, RoleBuyList.transform);
    }

    //皮肤购买
    private void RoleBuyItemClick(GameObject go)
    {
        // The price panel's parent is the cell, whose name is the role id.
        buyRoleId = int.Parse(go.transform.parent.name);
        RoleItem roleInfo = RolesInfo.getRoleInfo(buyRoleId);
        // The dialog shows the price and calls RoleBuyConfirm if the player confirms.
        UIManger.M_Instance.OpenUI<ConfirmUI>(false).OpenView(string.Empty, "是否购买" + roleInfo.name + "?", roleInfo.price, RoleBuyConfirm, null);
    }

    private void RoleSelectClick(GameObject go)
    {
        int roleId = int.Parse(go.transform.parent.name);
        List<int> roleList = PlayDataManger.GetInst().GetRoleList();
        // Only owned roles that are not under arrest can be selected, and clicking the current
        // selection does nothing.
        if (roleList.Contains(roleId) && !PlayDataManger.GetInst().isBeArrest(roleId))
        {
            if (m_CurSelectItem == null || m_CurSelectItem.id != roleId)
            {
                PlayDataManger.GetInst().SaveSelectRoleID(roleId);
                // Saved locally first, then reported to the server with no reply handler.
                TEPHPClient.getInstance().switchSkinAction(MapConfig.PlayerData.uid, roleId, null);
                if (m_CurSelectItem != null)
                    m_CurSelectItem.goSelectFlag.SetActive(false);
                // Searches the cached views for the new role so its flag can be turned on.
                for (int i = 0; i < m_showItemList.Count; i++)
                {
                    if (m_showItemList[i].id == roleId)
                    {
                        m_CurSelectItem = m_showItemList[i];
                        m_showItemList[i].goSelectFlag.SetActive(true);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// click role role free cd
    /// </summary>
    /// <param name="go">role button</param>
    private void RoleArrestClearCdClick(GameObject go)
    {
        // Kept in a field because the ad callback runs later and reads it then.
        adsFreeRoleId = int.Parse(go.transform.parent.name);
        //打开广告
        ThridTargetMgr.M_Instance.PlayDaoyoudao(delegate
        {
            TEPHPClient.getInstance().OnWatchAdAction(MapConfig.PlayerData.uid, null);
            PlayDataManger.GetInst().FreeRole(adsFreeRoleId);

            //refresh collect ui
            RefreshRoleList();

            //如果收藏了全部角色
            var newAch = AchievementInfo.BailRoleValue(adsFreeRoleId);
            if (newAch != null)
            {
                UIManger.M_Instance.GetUI<MainUI>().ShowAchCompleteEffect(newAch.id);
            }
        });
    }

    //更新被抓捕的角色cd
    /// <summary>
    /// update role cd time
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateArrestRoleCdTime()
    {
        // Set here and cleared once the list is empty, so SetRoleItemView knows whether to start
        // another loop.
        m_isArrestCD = true;

        //role is arrested
        while (m_arrestRoleList.Count > 0)
        {
            // Each tick lowers every countdown by one and relabels those still at or above zero.
            // Only the last expired index found is removed per tick, so entries that expire
            // together leave one per second.
            int removeindex = -1;
            for (int i = 0; i < m_arrestRoleList.Count; i++)
            {
                RoleBuyItem arrest = m_arrestRoleList[i];
                arrest.arrestCdTime -= 1;
                m_arrestRoleList[i] = arrest;
                if (arrest.arrestCdTime < 0)
                {
                    removeindex = i;
                }
                else
                {
                    arrest.txtArrestCd.text = DateTimeUtil.TranslateTimeToString(arrest.arrestCdTime);
                }
            }
            //remove arrest role
            if (removeindex != -1)
            {
                // Hides the arrest visuals and shows the icon again before the entry leaves the
                // list.
                m_arrestRoleList[removeindex].goArrestPanel.SetActive(false);
                m_arrestRoleList[removeindex].goArrestFront.SetActive(false);
                m_arrestRoleList[removeindex].goArrestBack.SetActive(false);
                m_arrestRoleList[removeindex].imgRoleIcon.gameObject.SetActive(true);
                m_arrestRoleList[removeindex].goArrestFlagPanel.SetActive(false);
                m_arrestRoleList.RemoveAt(removeindex);
            }
            // One tick per second; the loop ends when no arrested entries remain.
            yield return new WaitForSeconds(1f);
        }
        m_isArrestCD = false;
        yield return false;
    }

    /**
	 * 回调  确认购买回调
	 */
    public void RoleBuyConfirm()
    {
        RoleItem rolebuyInfo = RolesInfo.getRoleInfo(buyRoleId);
        // The price is only compared with golds here. A role already owned leads to no change.
        if (MapConfig.PlayerData.golds >= rolebuyInfo.price)
        {
            List<int> list = PlayDataManger.GetInst().GetRoleList();
            if (!list.Contains(buyRoleId))
            {
                list.Add(buyRoleId);
                // The bought role is saved, made the selected skin and reported to the server,
                // then the list is rebuilt to show it.
                PlayDataManger.GetInst().SaveRoleList();
                PlayDataManger.GetInst().SaveSelectRoleID(buyRoleId);
                TEPHPClient.getInstance().buySkinAction(MapConfig.PlayerData.uid, buyRoleId, null);
                //刷新Ui
                RefreshRoleList();
            }
        }
        else
        {
            // Too few golds: shows a tip and opens PaBuyUI.
            TipsMngr.getInstance().openTips("你的金币不足，需要充值");
            UIManger.M_Instance.OpenUI<PaBuyUI>(true);
        }
    }

    /// <summary>
    /// Linear search of the cached views by role id; returns null when none matches or the list is
    /// empty.
    /// </summary>
    private RoleBuyItem GetShowItem(int id)
    {
        if (m_showItemList.Count > 0)
        {
            for (int i = 0; i < m_showItemList.Count; ++i)
            {
                if (m_showItemList[i].id == id)
                {
                    return m_showItemList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Removes the first countdown entry with this id, so a reused cell stops counting down for its
    /// old role.
    /// </summary>
    private void RemoveArrestItem(int id)
    {
        if (m_arrestRoleList.Count > 0)
        {
            for (int i = 0; i < m_arrestRoleList.Count; ++i)
            {
                if (m_arrestRoleList[i].id == id)
                {
                    m_arrestRoleList.RemoveAt(i);
                    return;
                }
            }
        }
    }
}
