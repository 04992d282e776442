/*
 * While following is enabled, each update teleports the transform straight to the FollowTarget
 * position, without smoothing.
 */
using UnityEngine;

public class FollowWithJump : AutoSystemData<FollowWithJump>
{
  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      UpdateSystem.ForEach<FollowWithJump, FollowTarget, Transform>((obj, followTarget, transform) =>
      {
        if (!followTarget.doFollow) return;
        transform.position = followTarget.targetPosition;
      });
    }
  }
}
