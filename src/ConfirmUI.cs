/*
 * A slide-in confirmation dialog. OpenView fills the texts, stores the callbacks and tweens the
 * panel in from x=760 to 0, and either button tweens it out to x=-760 before acting. Close closes
 * the page and then runs the optional close callback. Confirm only hides the object and runs the
 * confirm callback, and it does nothing at all when no confirm callback was set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ConfirmUI : UIPage {

    public delegate void ConfirmCallBack();
    private ConfirmCallBack m_confirmCb;

    public delegate void CloseCallBack();
    private CloseCallBack m_closeCb;
    public UIButton Close_Btn;
    public UIButton Confirm_Btn;

    public Text txtTitle;
    public Text txtDesc;
    public Text txtPrice;

    void Start()
    {
        Close_Btn.onClick = delegate(GameObject go) {
            gameObject.transform.DOLocalMoveX(-760f, 0.2f).OnComplete(delegate()
            {
                UIManger.M_Instance.CloseUI<ConfirmUI>();
                if (m_closeCb != null)
                    m_closeCb();
            });
        };
        Confirm_Btn.onClick = ConfirmBtnClick;
    }
    void ConfirmBtnClick(GameObject go)
    {
        if (m_confirmCb != null)
        {
            gameObject.transform.DOLocalMoveX(-760f, 0.2f).OnComplete(delegate()
            {
                gameObject.SetActive(false);
                m_confirmCb();
            });
        }
    }


    public  void OpenView(string strTitle, string strDesc, int price, ConfirmCallBack confirmCb, CloseCallBack closeCb = null)
    {
        // A null or empty title hides the title text instead of showing a blank line, and the
        // description below follows the same rule.
        if (strTitle != null && strTitle != string.Empty)
        {
            txtTitle.text = strTitle;
            txtTitle.gameObject.SetActive(true);
        }
        else
            txtTitle.gameObject.SetActive(false);
        
        if (strDesc != null && strDesc != string.Empty)
        {
            txtDesc.text = strDesc;
            txtDesc.gameObject.SetActive(true);
        }
        else
            txtDesc.gameObject.SetActive(false);
        
        txtPrice.text = price.ToString();

        m_confirmCb = confirmCb;
        m_closeCb = closeCb;
        gameObject.SetActive(true);
        // Snaps the panel to the right first, so each open plays the same slide wherever the last
        // close left it.
        gameObject.transform.localPosition = new Vector3(760f, gameObject.transform.localPosition.y, 0);
        gameObject.transform.DOLocalMoveX(0f, 0.2f);
    }
}
