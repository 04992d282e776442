/*
 * Each update resolves this object's target and writes its position, optional offset and velocity
 * into the sibling FollowTarget, which the follow movement systems then read.
 */
using UnityEngine;

public class FollowTargetObject : AutoSystemData<FollowTargetObject>
{
  public GameObject target;

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      UpdateSystem.ForEach<FollowTargetObject, FollowTarget>((FollowTargetObject obj, FollowTarget followTarget) =>
       {
         var followTargetObject = obj.target && obj.target.activeInHierarchy;
         var targetObject = obj.target.GetObjectOrReference();
         // Following is switched off when the target is missing or inactive, and the stored
         // position and velocity then keep their last values.
         followTarget.doFollow = targetObject != null && followTargetObject;
         if (followTarget.doFollow)
         {
           var targetPosition = targetObject.GetComponent<Position2D>();
           followTarget.targetPosition = targetPosition ? targetPosition.position : (Vector2)targetObject.transform.position;

           var useFollowTargetOffset = obj.GetComponent<FollowTargetOffset>();
           if (useFollowTargetOffset)
           {
             followTarget.targetPosition += useFollowTargetOffset.offset;
           }

           var targetVelocityComponent = targetObject.GetComponent<Velocity2D>();
           // A target without Velocity2D counts as still.
           followTarget.targetVelocity = targetVelocityComponent ? targetVelocityComponent.velocity : Vector2.zero;
         }

       });
    }

  }
}
