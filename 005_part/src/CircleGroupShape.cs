/*
 * Holds the radius and force tuning for a circular group shape. The radius is recomputed through
 * CircleGroupShapeUtils both on enable and at Start.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public class CircleGroupShape : AutoSystemData<CircleGroupShape>
{
    public float minRadius = 0.1f;

    protected override void OnEnable()
    {
        base.OnEnable();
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
