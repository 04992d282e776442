/*
 * Each update, copies a target's position into this object's Position2D. The target is resolved
 * through GetObjectOrReference, and a missing target leaves the position unchanged. The target's
 * own Position2D is preferred; without one, its transform position is used with z dropped.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Position2DFromTarget : AutoSystemData<Position2DFromTarget>
{
    public GameObject targetObjectOrReference;

    public class Sys : SimpleSystem<Position2DFromTarget>
    {
        protected override void OnUpdateInstance(Position2DFromTarget obj)
        {
            var position2D = obj.GetComponent<Position2D>();
            var targetObject = obj.targetObjectOrReference.GetObjectOrReference();

            if (!targetObject)
            {
                return;
            }

            var targetPosition2D = targetObject.GetComponent<Position2D>();

            if (targetPosition2D)
            {
                position2D.position = targetPosition2D.position;
            }
            else
            {
                position2D.position = targetObject.transform.position;
            }
        }
    }
}
