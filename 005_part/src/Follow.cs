/*
 * Each update snaps the object to its target's position plus a fixed offset, and does nothing when
 * the resolved target is missing.
 */
using UnityEngine;
public class Follow : AutoSystemData<Follow>
{
  public class Sys : SimpleSystem<Follow>
  {
    protected override void OnUpdateInstance(Follow obj)
    {
      var targetObject = obj.target.GetObjectOrReference();
      if (!targetObject)
      {
        return;
      }
      var targetPosition = targetObject.transform.position;
      obj.transform.position = targetPosition + obj.offset;
    }
  }

  public Vector3 offset;
  public GameObject target;
}
