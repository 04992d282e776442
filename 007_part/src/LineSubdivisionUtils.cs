using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

public static class LineSubdivisionUtils
{
    /// <summary>
    /// Emits a sample every spacing units along cumulative distances, each as a segment plus
    /// fraction, then an end sample at lerp 1.
    /// </summary>
    public static void SpaceEqually(NativeArray<float> distances, NativeList<LineSegmentInfo> outPoints, float spacing)
    {
        int id1 = 0;
        float currentDist = 0;
        while (id1 < distances.Length - 1)
        {
            // Advances segments without emitting until currentDist falls inside one, so spacing
            // larger than a segment skips it.
            if (currentDist > distances[id1 + 1])
            {
                id1++;
                continue;
            }

            var p = new LineSegmentInfo(id1, id1 + 1, Mathf.InverseLerp(distances[id1], distances[id1 + 1], currentDist));
            
            outPoints.Add(p);

            currentDist += spacing;
        }

        // Add final end point.
        var epsilon = 0.05f;
        // The end point is added when the last sample fell more than 0.05 short of the end, or
        // the next sample would land within 0.05 beyond it.
        if (currentDist - spacing < distances[distances.Length - 1] - epsilon || currentDist < distances[distances.Length - 1] + epsilon)
        {
            var p = new LineSegmentInfo(distances.Length - 2, distances.Length - 1, 1f);
            outPoints.Add(p);
        }
    }

    /// <summary>
    /// distances must be at least as long as inPoints and non-empty, since index 0 is always
    /// written.
    /// </summary>
    public static void CreateDistancesList(NativeArray<float3> inPoints, NativeArray<float> distances)
    {
        float currentDist = 0;
        
        distances[0] = 0;
        
        for (int i = 1; i < inPoints.Length; i++)
        {
            var dist = math.distance(inPoints[i], inPoints[i - 1]);
            currentDist += dist;
            distances[i] = currentDist;
        }
    }
}
