/*
 * Shows one floating text tip at a time by cloning tipsObject under this transform. The instance
 * registers itself in Start, so getInstance returns null until then.
 */
using UnityEngine;
using DG.Tweening;
public class TipsMngr : MonoBehaviour {
	static TipsMngr m_instance;
	public GameObject  tipsObject ;
	GameObject  tipsTxt;
	// Use this for initialization
	void Start () {
		m_instance = this;
	}

	public static TipsMngr  getInstance(){
		return m_instance;
	}

	public void openTips(string msg){
		if (tipsTxt != null) ClearTips();
		tipsTxt = (GameObject)Instantiate(tipsObject, transform);
		UnityEngine.UI.Text txt = tipsTxt.GetComponent<UnityEngine.UI.Text>();
		txt.text = msg;
		tipsTxt.SetActive(true);
		// Rises for 0.5 s, then shrinks away after 1.5 s and is cleared.
		tipsTxt.transform.DOLocalMoveY(tipsTxt.transform.localPosition.y + 100, 0.5f).SetId(100);
		tipsTxt.transform.DOScale(0, 0.3f).SetDelay(1.5f).SetId(101).OnComplete(ClearTips);
	}

	void ClearTips(){
Destroy(tipsTxt);
		// Kills by id, which stops every DOTween tween with id 100 or 101, not only this tip's.
		DOTween.Kill( 100);
		DOTween.Kill( 101);
	}
}
