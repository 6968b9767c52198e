/*
 * An in-game HUD that switches its buttons between the preparation state, with shop and
 * achievement buttons, and the playing state, with the pause button. During preparation, the shop
 * and achievement buttons first move the loading title away and then open their page. The
 * achievement button opens MapSelectUI. Other pages, such as BailRoleUI, call
 * ShowAchCompleteEffect to show a completed achievement for two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUI : UIPage {
    public Transform Effect_Tran;//效果角色
    public JumpBtn JumpClick_Btn;//跳跃点击
    public Transform Heart_Tran;//体力
    public UISpriteNum HeartNum_SN;//体力能量条
    public Text CombatNum_Text;//战斗力
    public UISpriteNum JumpHighNum_SN;//跳跃高度
    public UIButton Pause_Btn;//暂停按键
    public UIButton Shop_Btn;//打开商店
    public UIButton Achievement_Btn;//打开成就

    public Transform AchCompleteEffect;
    public Text AchCompleteDesc;
    public Image AchCompleteIcon;

    public UISpriteNum GameCDTime_SN;
    public GameObject goPrisonCDTime;
    public UISpriteNum PrisonAddTime_SN;

    void Start()
    {
        Pause_Btn.onClick = delegate(GameObject go)
        {
            // Pausing first keeps the game still while SetUI is shown.
            GameManger.M_Instance.pauseGame();
            UIManger.M_Instance.OpenUI<SetUI>();
        };
        Shop_Btn.onClick = delegate(GameObject go)
        {
            if (GameManger.M_Instance.inParpareGame())
            {
                UIManger.M_Instance.GetUI<LoadingUI>().openGameView();
            }
            UIManger.M_Instance.OpenUI<ShopUI>();

        };
        Achievement_Btn.onClick = delegate(GameObject go)
        {
            if (GameManger.M_Instance.inParpareGame())
            {
                UIManger.M_Instance.GetUI<LoadingUI>().openGameView();
            }
            UIManger.M_Instance.OpenUI<MapSelectUI>();
        };
    }

    public void ShowParpreGame()
    {
        Pause_Btn.gameObject.SetActive(false);
        Shop_Btn.gameObject.SetActive(true);
        Achievement_Btn.gameObject.SetActive(true);
    }

    public void ShowPauseGame()
    {
        Pause_Btn.gameObject.SetActive(true);
        Shop_Btn.gameObject.SetActive(false);
        Achievement_Btn.gameObject.SetActive(false);
    }

    public void ShowAchCompleteEffect(int achId)
    {
        AchievementInfo achInfo = AchievementInfo.GetAchievementItem(achId);
        AchCompleteEffect.gameObject.SetActive(true);
        AchCompleteDesc.text = "完成成就:" + achInfo.name;
        // The icon path is built from the id, so id 5 loads Icon/Achievement/icon_5.
        AchCompleteIcon.sprite = ResLoadManger.M_Instance.LoadRes("Icon/Achievement/icon_" + achId, typeof(Sprite)) as Sprite;
        // Invoke finds the hide method by its name string, so renaming HideAchCompleteEffect
        // breaks this call without any compile error.
        Invoke("HideAchCompleteEffect", 2f);
    }

    public void HideAchCompleteEffect()
    {
        AchCompleteEffect.gameObject.SetActive(false);
    }
}
