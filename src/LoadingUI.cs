/*
 * Moves the title between its rest height and twice that height with 0.5 s tweens, and shows the
 * click prompt only in the load view.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LoadingUI : UIPage
{
    public Image LoadImg;//读条图标
    public GameObject GameNameObj;//游戏名称
    public GameObject ClickObj;
    private float GameNameY = -1;
    void Start()
    {
    }

    public void openGameView()
    {
        // A rest height of 200 sends the title to 400.
        GameNameObj.transform.DOLocalMoveY(GameNameY  * 2, 0.5f);
		ClickObj.SetActive (false);
    }

    public void openLoadView()
    {
        // GameNameY is -1 until the title's rest height is recorded.
        if (GameNameY == -1)
            GameNameY = GameNameObj.transform.localPosition.y;
        GameNameObj.transform.DOLocalMoveY(GameNameY, 0.5f);
        ClickObj.SetActive(true);
        gameObject.SetActive(true);
    }
}
