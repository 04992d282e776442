/*
 * Settings and runtime size for a square group shape. The size is recomputed on every physics
 * update from the member count.
 */
using UnityEngine;

public class RectGroupShape : AutoSystemData<RectGroupShape>
{
    public float rotation;
    public float ringCenterRadius;
    /// <summary>
    /// Overwritten each update with the computed side length. Both components are kept equal.
    /// </summary>
    internal Vector2 size = Vector2.one;
    public float forceFadeDistance = 0.1f;
    public float minSideLength = 3;

    public float additionalRadius = -0.1f;
    public float outerForceMultiplier = 0.5f;
    public float forceToTargetCenterMultiplier = 800;

    internal SpringSettings spring = new SpringSettings() {dampingRatio = 1};
}
