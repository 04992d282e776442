/*
 * Names the object whose Position2D a wave action launches from.
 */
using UnityEngine;

public class ActionPositionSource : AutoSystemData<ActionPositionSource>
{
  public GameObject sourceObject;
}
