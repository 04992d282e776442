/*
 * Owns a persistent NativeList of Vector2 positions, allocated on Awake and released on OnDestroy.
 */
using Unity.Collections;
using UnityEngine;

public class Position2DList : AutoSystemData<Position2DList>
{
    public NativeList<Vector2> positions;

    void Awake()
    {
        positions = new NativeList<Vector2>(Allocator.Persistent);
    }

    void OnDestroy()
    {
        positions.Dispose();
    }
}
