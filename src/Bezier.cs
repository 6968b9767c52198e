using UnityEngine;

/// <summary>
/// Catmull-Rom path through a few points, resampled evenly along its length.
/// </summary>
public static class Bezier
{
    /// <summary>
    /// The path with one extrapolated point added at each end, so the curve passes through every
    /// point of the path.
    /// </summary>
    public static Vector3[] controlPointGenerator(Vector3[] path)
    {
        Vector3[] cps = new Vector3[path.Length + 2];
        for (int i = 0; i < path.Length; i++)
        {
            cps[i + 1] = path[i];
        }
        cps[0] = cps[1] + (cps[1] - cps[2]);
        int last = cps.Length - 1;
        cps[last] = cps[last - 1] + (cps[last - 1] - cps[last - 2]);
        return cps;
    }

    /// <summary>
    /// numPoints points spaced evenly along the curve, from its start to its end; the length is
    /// measured in curve-parameter steps of size step. Points the walk does not reach stay
    /// Vector3.zero.
    /// </summary>
    public static Vector3[] parameterizeCPs(Vector3[] cps, int numPoints, float step)
    {
        Vector3[] points = new Vector3[numPoints];
        float length = 0;
        Vector3 prev = Interp(cps, 0);
        for (float t = step; t < 1 + step; t += step)
        {
            Vector3 p = Interp(cps, t > 1 ? 1 : t);
            length += Vector3.Distance(prev, p);
            prev = p;
        }
        points[0] = Interp(cps, 0);
        int index = 1;
        float walked = 0;
        prev = points[0];
        for (float t = step; t < 1 + step && index < numPoints; t += step)
        {
            Vector3 p = Interp(cps, t > 1 ? 1 : t);
            float seg = Vector3.Distance(prev, p);
            while (index < numPoints && seg > 0 && walked + seg >= length * index / (numPoints - 1) - 0.0001f)
            {
                float f = (length * index / (numPoints - 1) - walked) / seg;
                points[index] = prev + (p - prev) * (f > 1 ? 1 : f);
                index++;
            }
            walked += seg;
            prev = p;
        }
        return points;
    }

    private static Vector3 Interp(Vector3[] pts, float t)
    {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        return ((d - a + (b - c) * 3f) * (u * u * u) + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (c - a) * u + b * 2f) * 0.5f;
    }
}
