/*
 * Shows the remaining arrest countdown for one role and offers an ad to clear it. StartArrestCd
 * works out the seconds left, and UpdateArrestCd ticks them down once a second, closing the page
 * at zero. A completed ad sets cdTime to zero, so the running loop ends at its next tick and
 * closes the page the same way.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using command;
using ProtoBuf.Meta;
using System.Collections.Generic;

public class BailRoleUI : UIPage
{
    public UIButton Close_Btn;
    public UIButton Video_Btn;
    public Text txtCdTime;
    /// <summary>
    /// Seconds left, shared by StartArrestCd, the ad callback and the countdown coroutine.
    /// </summary>
    private int cdTime = 0;
    private int m_bailRoleId = 0;
    void Start()
    {
    }

    public override void InitUI()
    {
        base.InitUI();
    }

    public override void CloseUI()
    {
        base.CloseUI();
    } 
    
    public void StartArrestCd(int roleid)
    {
        m_bailRoleId = roleid;
        // Stops the countdown from an earlier call so that only one loop runs.
        StopAllCoroutines();
        long now = DateTimeUtil.GetTimeStamp(System.DateTime.Now);
        long[] arrestInfo = PlayDataManger.GetInst().GetRoleArrestInfo(roleid);
        RoleItem role = RolesInfo.getRoleInfo(roleid);
        // arrestInfo[0] is a 1-based index into role.arresttime and arrestInfo[1] is the arrest
        // timestamp. A zero in either, or a time past the limit, closes the page at once.
        if (arrestInfo[0] == 0 || arrestInfo[1] == 0 || now - arrestInfo[1] > role.arresttime[arrestInfo[0] - 1])
        {
            UIManger.M_Instance.CloseUI<BailRoleUI>();
            return;
        }
        // For example, a limit of 600 with an arrest 100 seconds ago gives a cdTime of 500.
        cdTime = (int)(role.arresttime[arrestInfo[0] - 1] - (now - arrestInfo[1]));
        UIButton videoBtn = Video_Btn.GetComponent<UIButton>();
        videoBtn.onClick = RoleArrestClearCdClick;
        StartCoroutine("UpdateArrestCd");
    }

    void RoleArrestClearCdClick(GameObject go)
    {
        ThridTargetMgr.M_Instance.PlayDaoyoudao(delegate() {
            cdTime = 0;
            TEPHPClient.getInstance().OnWatchAdAction(MapConfig.PlayerData.uid);
            PlayDataManger.GetInst().FreeRole(m_bailRoleId);
            AchievementInfo newAch = AchievementInfo.BailRoleValue(m_bailRoleId);
            if (newAch != null)
            {
                UIManger.M_Instance.GetUI<MainUI>().ShowAchCompleteEffect(newAch.id);
            }
        });
    }

    public IEnumerator UpdateArrestCd()
    {
        while (cdTime > 0)
        {
            txtCdTime.text = DateTimeUtil.TranslateTimeToString(cdTime);
            yield return new WaitForSeconds(1.0f);
            cdTime--;
        }
        UIManger.M_Instance.CloseUI<BailRoleUI>();
        if (GameManger.M_Instance.inParpareGame())
        {
            UIManger.M_Instance.GetUI<LoadingUI>().openLoadView();
        }
        yield return false;
    }
}
