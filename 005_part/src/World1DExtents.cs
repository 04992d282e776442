/*
 * Holds a line's 1D extent as a min-max FloatRange.
 */
using UnityEngine;

public class World1DExtents : AutoSystemData<World1DExtents>
{
    public FloatRange range;
}
