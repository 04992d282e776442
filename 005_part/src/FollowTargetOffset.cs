/*
 * When present, this 2D offset is added to the followed target position.
 */
using UnityEngine;

public class FollowTargetOffset : AutoSystemData<FollowTargetOffset>
{
  public Vector2 offset;
}
