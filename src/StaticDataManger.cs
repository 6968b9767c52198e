using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class StaticDataManger
{
    private static System.Random random = new System.Random();

    /// <summary>
    /// Uniform in [min, max): max is exclusive, so the result can index a list of max items.
    /// </summary>
    public static int getRandomNum(int min, int max)
    {
        return max <= min ? min : random.Next(min, max);
    }

    // Odd multiplier and its inverse modulo 2^32.
    private const uint EnKey = 0x2545F491;
    private const uint DesKey = 0x41444C71;

    /// <summary>
    /// Encodes a value kept in memory or prefs: multiply by an odd key, then rotate left 7 bits.
    /// 0 stays 0, so raw 0 defaults decode to 0.
    /// </summary>
    public static int EnValue(int value)
    {
        unchecked
        {
            uint v = (uint)value * EnKey;
            return (int)((v << 7) | (v >> 25));
        }
    }

    public static int DesValue(int value)
    {
        unchecked
        {
            uint v = (uint)value;
            return (int)(((v >> 7) | (v << 25)) * DesKey);
        }
    }

    /// <summary>
    /// Height of the jump arc at horizontal progress x: a quadratic Bézier from (0,0) through the
    /// control point (target.x, 2*target.y) to (2*target.x, 0), so it peaks at target.y when
    /// x == target.x. Works mirrored for leftward jumps (negative target.x and x).
    /// </summary>
    public static float getBeiserPosY(Vector3 target, float x)
    {
        float t = x / (2 * target.x);
        return 4 * target.y * t * (1 - t);
    }

    /// <summary>
    /// Overlap of two rects under the same parent (centre pivots).
    /// </summary>
    public static bool isRectOverlap(RectTransform a, RectTransform b)
    {
        Vector3 pa = a.localPosition;
        Vector3 pb = b.localPosition;
        return Mathf.Abs(pa.x - pb.x) * 2 < a.rect.width + b.rect.width && Mathf.Abs(pa.y - pb.y) * 2 < a.rect.height + b.rect.height;
    }

    public static string ReadDataWithStrData(string fullPath)
    {
        return File.ReadAllText(fullPath);
    }

    public static List<string> splitByStr(string data, string sep)
    {
        return new List<string>(data.Split(new string[] { sep }, StringSplitOptions.None));
    }
}
