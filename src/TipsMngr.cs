using UnityEngine;
using DG.Tweening;
public class TipsMngr : MonoBehaviour {
	static TipsMngr m_instance;
	public GameObject  tipsObject ;
	GameObject  tipsTxt;
	// Use this for initialization
	void Start () {
		// The instance is set in Start, so getInstance returns null for callers that run before
		// that.
		m_instance = this;
	}

	public static TipsMngr  getInstance(){
		return m_instance;
	}

	void cb(){
Destroy(tipsTxt);
		DOTween.Kill( 100);
		DOTween.Kill( 101);
	}
}
