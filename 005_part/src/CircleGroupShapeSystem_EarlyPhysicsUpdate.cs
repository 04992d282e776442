/*
 * Recomputes each circle group shape's radius from its current member count every update.
 */
using UnityEngine;

public class CircleGroupShapeSystem_EarlyPhysicsUpdate : SimpleSystem<CircleGroupShape>
{
    protected override void OnUpdateInstance(CircleGroupShape obj)
    {
        CircleGroupShapeUtils.UpdateRadius(obj);
    }
}
