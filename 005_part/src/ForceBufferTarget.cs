/*
 * Picks the object that force buffer systems act on: the ForceBufferTarget's object when present,
 * otherwise the object itself.
 */
using UnityEngine;

public class ForceBufferTarget : AutoSystemData<ForceBufferTarget>
{
  public GameObject targetGroupObject;
}
public static class ForceBufferTargetUtils
{
  public static GameObject GetForceTarget(this GameObject obj)
  {
    var fbTarget = obj.GetComponent<ForceBufferTarget>();
    if (fbTarget) return fbTarget.targetGroupObject;
    return obj;
  }
}
