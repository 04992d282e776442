using UnityEngine;

/// <summary>
/// Auto-generated system data for PerObjectForceMultiplier
/// </summary>
public class PerObjectForceMultiplier : AutoSystemData<PerObjectForceMultiplier>
{
    /// <summary>
    /// Read by ForceBufferMultiplyPerObject to scale this body's force.
    /// </summary>
    public float multiplier = 1;
}
