using System;
using UnityEngine;

/// <summary>
/// One background window cell of a segment: unitPos is the grid cell (row 0 = first floor),
/// dir_accmt.x the Image.fillOrigin and dir_accmt.y the fillAmount (1 = a full window).
/// </summary>
[Serializable]
public class MapBGInfo
{
    public Vector2 unitPos;
    public Vector2 dir_accmt;
}
