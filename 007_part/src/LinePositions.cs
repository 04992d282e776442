/*
 * Owns the line's points in a persistent native list, from which the other line components size
 * their per-point data.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

public class LinePositions : AutoSystemData<LinePositions>
{
    public NativeList<float3> positions;
    
    void Awake()
    {
        positions = new NativeList<float3>(Allocator.Persistent);
    }

    void OnDestroy()
    {
        positions.Dispose();
    }
}
