/*
 * Page with close, recover and video buttons and a cost label; its InitUI and CloseUI do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecoverUI : UIPage
{
    public UIButton Close_Btn;
    public UIButton Recover_Btn;
    public UIButton Video_Btn;
    public Text Recover_Need_Txt;

    public override void InitUI()
    {
    }

    public override void CloseUI()
    {
    }
}
