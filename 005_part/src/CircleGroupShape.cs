using System;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

/// <summary>
/// Holds radius settings for a circle group; radius is updated on enable and again at Start.
/// </summary>
public class CircleGroupShape : AutoSystemData<CircleGroupShape>
{
    public float minRadius;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Runs again at Start, when objects enabled at the same time have finished their own
        // setup.
        CircleGroupShapeUtils.UpdateRadius(this);
    }

    void Start()
    {
        CircleGroupShapeUtils.UpdateRadius(this);
    }

    public float forceFadeDistance = 0.1f;
    public float additionalRadius = -0.1f;
    public float forceToTargetCenterMultiplier = 800;
}
