/*
 * An end-of-run page whose Start wires its buttons. Restart closes every page and restarts the
 * game, while the other buttons open the settings, rank, shop and purchase pages on top of it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameUI : UIPage {
    public Text GetPa_Num_Text;//获得Pa个数
    public UISpriteNum GetClimb_Num_Text;//攀登高度
    public Text GetGril_Num_Text;//遇到妹子数量
    public UIButton Setting_Btn;//设置原件
    public UIButton Rank_Btn;//排行榜
    public UIButton Start_Btn;//开始京新游戏
    public UIButton Shop_Btn;//花钱买道具
    public UIButton PaBuy_Btn;//购买Pa
    public GameObject[] dieIcons;//死亡原因  0：从峰顶跳下 1：腾龙击杀 2: 超出时间线被警长逮捕 3：碰撞障碍触电
    public GameObject m_confiscateIcon;//没收
    void Start()
    {
        Start_Btn.onClick = delegate(GameObject go)
        {
            // Every page is closed before GameRestart, so no page from the finished run stays
            // open.
            UIManger.M_Instance.closeAllUI();
            GameManger.M_Instance.GameRestart(true);
        };
        Setting_Btn.onClick = delegate(GameObject go)
        {
            UIManger.M_Instance.OpenUI<SetUI>();
        };
        Rank_Btn.onClick = delegate(GameObject go)
        {
            UIManger.M_Instance.OpenUI<RankUI>();
        };
        Shop_Btn.onClick = delegate(GameObject go)
        {
            UIManger.M_Instance.OpenUI<ShopUI>();
        };
        PaBuy_Btn.onClick = delegate(GameObject go)
        {
            UIManger.M_Instance.OpenUI<PaBuyUI>();
        };
    }
}
