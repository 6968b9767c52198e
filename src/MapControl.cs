using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One map segment (10 floors). The serialized fields are set on the MapAsset originals and copied
/// by Instantiate; GUID is not serialized, so every clone gets its own.
/// </summary>
public class MapControl : MonoBehaviour
{
    public MapType mapType;
    public int mapLevel;
    public int mapIndex;
    public RectTransform FirstFloor;
    public RectTransform EndFloor;
    // Local x where the next segment's anchor goes.
    public Vector2 EndInPos;
    public List<RectTransform> BlankList = new List<RectTransform>();
    public List<RectTransform> HorizontalList = new List<RectTransform>();
    // Row by row, x ascending within a row.
    public List<MapBGInfo> BGInfoList = new List<MapBGInfo>();

    [HideInInspector]
    public float FollowX;
    [HideInInspector]
    public float FollowY;
    [HideInInspector]
    public Rect CherkRect;
    [NonSerialized]
    public Guid GUID = Guid.NewGuid();

    /// <summary>
    /// Re-arms the segment's own items that BeHitMapElement hides when touched (Door, underwear_*).
    /// </summary>
    public void EnableAction(bool enable)
    {
        EnableItems(transform, enable);
    }

    private void EnableItems(Transform parent, bool enable)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == "Door" || child.name.StartsWith("underwear"))
            {
                child.gameObject.SetActive(enable);
                BoxCollider box = child.GetComponent<BoxCollider>();
                if (box != null)
                {
                    box.enabled = enable;
                }
            }
            EnableItems(child, enable);
        }
    }

    public bool ItemsBeCollider(int dir, RaycastHit hit)
    {
        return GameManger.M_Instance.BeHitMapElement(dir, hit.transform, this);
    }
}
