using UnityEngine;

/// <summary>
/// Sizes the object's BoxCollider to its RectTransform each time it is enabled, so a UI-sized
/// element can be hit.
/// </summary>
public class UIBoxCollider : MonoBehaviour
{
    void OnEnable()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        RectTransform rect = GetComponent<RectTransform>();
        if (box == null || rect == null)
            return;
        box.size = new Vector3(rect.sizeDelta.x, rect.sizeDelta.y, box.size.z);
    }
}
