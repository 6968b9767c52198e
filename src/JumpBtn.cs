using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The jump button: fires onPress as soon as it is pressed down.
/// </summary>
public class JumpBtn : MonoBehaviour, IPointerDownHandler
{
    public Action<GameObject> onPress;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPress != null)
            onPress(gameObject);
    }
}
