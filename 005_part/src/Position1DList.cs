/*
 * Owns a persistent NativeList of floats, allocated on Awake and released on OnDestroy.
 */
using Unity.Collections;

public class Position1DList : AutoSystemData<Position1DList>
{
    public NativeList<float> positions;

    void Awake()
    {
        positions = new NativeList<float>(Allocator.Persistent);
    }

    void OnDestroy()
    {
        positions.Dispose();
    }
}
