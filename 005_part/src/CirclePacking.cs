using UnityEngine;

/// <summary>
/// Circles of one radius packed in rings around a centre circle: ring k lies at 2k radii from the
/// centre and holds as many circles as fit around it (6, 12, 18...); up to six circles sit on a
/// single ring without a centre.
/// </summary>
public static class CirclePacking
{
    /// <summary>
    /// Radius of the circle that holds the first start + count circles of itemRadius; one radius
    /// for no circle or one.
    /// </summary>
    public static float GetRadius(int start, int count, float itemRadius)
    {
        int total = start + count;
        if (total <= 1)
            return itemRadius;
        if (total <= 6)
            return itemRadius * (1f + 1f / Mathf.Sin(Mathf.PI / total));

        int placed = 1;
        int ring = 0;
        while (placed < total)
        {
            ring++;
            placed += GetRingCapacity(ring);
        }
        return itemRadius * (2 * ring + 1);
    }

    /// <summary>
    /// How many circles of radius innerToOuterRadiusRatio fit in a circle of radius 1.
    /// </summary>
    public static int GetCount(float innerToOuterRadiusRatio)
    {
        int count = 0;
        while (GetRadius(0, count + 1, innerToOuterRadiusRatio) <= 1f + 1e-5f)
            count++;
        return count;
    }

    static int GetRingCapacity(int ring)
    {
        return Mathf.FloorToInt(Mathf.PI / Mathf.Asin(1f / (2 * ring)) + 1e-4f);
    }
}
