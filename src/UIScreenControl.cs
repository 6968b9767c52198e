/*
 * Sizes both orthographic cameras from the UI rect: height 1080 gives size 5.4.
 */
using UnityEngine;

public class UIScreenControl : MonoBehaviour {

	public RectTransform UIRectTran;
	public Camera UICamera,GameCamera;
	// Use this for initialization
	void Start () {
	
		UICamera.orthographicSize = UIRectTran.sizeDelta.y /200;
		GameCamera.orthographicSize = UICamera.orthographicSize;
	}
}
