/*
 * Shared follow state, filled by FollowTargetObject and read by the follow movement systems.
 */
using UnityEngine;

public class FollowTarget : AutoSystemData<FollowTarget>
{
  public Vector2 targetPosition;
  public Vector2 targetVelocity;
  public bool doFollow = true;
}
