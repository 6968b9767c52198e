using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Design constants in UI units (100 to a world unit) and the player's server record.
/// </summary>
public static class MapConfig
{
    // Design resolution; the camera rig's x is the left edge of the view.
    public const int WinSizeX = 750;
    public const int WinSizeY = 1334;
    // Window grid pitch; one floor is a role plus a frame tall, so the role fits between floors.
    public const float CellSpaceX = 150f;
    public const float CellSpaceY = 83f;
    public const float FrameHeight = 13f;
    public const float RoleSizeY = 70f;
    // Camera rig y (the view centre) above the role's standing height.
    public const float CameraCatchY = 300f;
    // SmoothDamp times: smaller follows faster (used while climbing).
    public const float CameraFollowHigh = 0.05f;
    public const float CameraFollowNormal = 0.2f;
    // A run must pass this many floors to be offered a revive, which costs NeedRecoverNum coins.
    public const int NeedRecoverHigh = 10;
    public const int NeedRecoverNum = 100;
    public const float AtkEffectLimitTime = 5f;
    public const float FivePaEffectLimitTime = 10f;
    public const int FivePaEffectLimitTimes = 5;
    // Triples [payId, price in yuan, coins].
    public static readonly List<int> PurchaseList = new List<int> { 1, 6, 600, 2, 12, 1300, 3, 30, 3500 };
    public static bool isSingle = false;
    // uid 0 until a login reply replaces it.
    public static command.udata PlayerData = new command.udata { name = "", items = new List<uint>() };
    public static bool InMapEffect = true;

    /// <summary>
    /// Speed-up factor for walking, falling and the attack frame: 0 at the start, +0.1 every 100
    /// floors, at most 1 (double speed).
    /// </summary>
    public static float getMoveScale(int floors)
    {
        return Math.Max(0f, Math.Min(floors * 0.001f, 1f));
    }

    /// <summary>
    /// Grid cell to its local offset from the segment's first-floor base.
    /// </summary>
    public static Vector3 getWorldPos(Vector2 unitPos)
    {
        return new Vector3(unitPos.x * CellSpaceX, unitPos.y * CellSpaceY, 0);
    }
}
