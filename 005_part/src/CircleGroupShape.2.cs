using UnityEngine;

public class CircleGroupShape : AutoSystemData<CircleGroupShape>
{
    public float forceFadeDistance = 0.1f;

    /// <summary>
    /// Added to the packed radius; a negative value draws the boundary slightly inside the packed
    /// circle.
    /// </summary>
    public float additionalRadius = -0.1f;
    public float minRadius = 0.1f;
    public float forceToTargetCenterMultiplier = 800;
}
