/*
 * A purchase page whose rows come from MapConfig.PurchaseList, read as flat triples of item id,
 * price and amount. InitUI shows one grid row per triple. Each row's button either grants coins
 * directly in the editor in single mode or starts the pay flow through ThridTargetMgr.
 */
using UnityEngine;
using DG.Tweening;
using LitJson;
using command;
using ProtoBuf.Meta;
using UnityEngine.UI;

public class PaBuyUI : UIPage {
    public UIScrollGrid PaList_Grid;
    public UIButton Close_Btn;

    void Start()
    {
        Close_Btn.onClick = delegate(GameObject go)
        {
            UIManger.M_Instance.CloseUI<PaBuyUI>();
        };
    }
    public override void InitUI()
    {
        base.InitUI();
        // Integer division drops any leftover entries. A list of 9 values gives 3 rows, and
        // realIndex 1 reads indices 3, 4 and 5.
        PaList_Grid.TabShow(true, MapConfig.PurchaseList.Count/3, delegate(GameObject go, int realIndex)
        {
            PaBuyUI_Model pui = go.GetComponent<PaBuyUI_Model>();
            pui.Num_Text.text = "x"+MapConfig.PurchaseList[realIndex * 3 + 2].ToString();
            pui.Cose_Text.text = "人民币:"+MapConfig.PurchaseList[realIndex * 3 + 1].ToString()+"元";
            pui.Click_Btn.onClick = delegate(GameObject btn) { 
                // Buying works only while isPayOpen is 1; any other value shows a tip instead.
                if(PlayDataManger.GetInst().isPayOpen == 1)
                {
                    int buyid = MapConfig.PurchaseList[realIndex * 3];
                    if (Application.isEditor && MapConfig.isSingle)
                    {
                        GameManger.M_Instance.AddCoin(buyid);
                    }
                    else
                    {
                        ThridTargetMgr.M_Instance.iappayStartPay(MapConfig.PlayerData.uid, buyid);
                    }
                }  
                else
                {
                   TipsMngr.getInstance().openTips("暂未开放");
                }
                
            };
        });
    }

}

public class PaBuyUI_Model : MonoBehaviour {
    public UIButton Click_Btn;
    public Text Num_Text;
    public Text Cose_Text;
    void Start()
    {
        
    }
}
