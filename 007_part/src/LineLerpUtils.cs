/*
 * Samples per-point line data at a LineSegmentInfo spot between two indices.
 */
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

public static class LineLerpUtils
{
    public static float Lerp(NativeArray<float> array, LineSegmentInfo segmentInfo)
    {
        // Saturate clamps the fraction to 0..1, so extrapolated fractions from the length search
        // return endpoint values here; LerpUnclamped below keeps them.
        return math.lerp(array[segmentInfo.id1], array[segmentInfo.id2], math.saturate(segmentInfo.lerp));
    }
    
    public static float3 LerpUnclamped(NativeArray<float3> array, LineSegmentInfo segmentInfo)
    {
        return math.lerp(array[segmentInfo.id1], array[segmentInfo.id2], segmentInfo.lerp);
    }
    
    public static float3 Slerp(NativeArray<float3> array, LineSegmentInfo segmentInfo)
    {
        return Vector3.Slerp(array[segmentInfo.id1], array[segmentInfo.id2], segmentInfo.lerp);
    }
}
