/*
 * Base page class whose virtual InitUI and CloseUI do nothing unless a page overrides them.
 */
using UnityEngine;

public class UIPage : MonoBehaviour {
    public virtual void InitUI() {

    }

    public virtual void CloseUI() {

    }
}
