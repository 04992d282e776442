/*
 * Each update copies the position of the camera named by the sibling CameraReferenceObject onto
 * this object.
 */
using UnityEngine;

public class FollowCameraReference : AutoSystemData<FollowCameraReference>
{
  public class Sys : SimpleSystem<FollowCameraReference>
  {
    protected override void OnUpdateInstance(FollowCameraReference obj)
    {
      obj.transform.position = obj.GetComponent<CameraReferenceObject>().targetCamera.transform.position;
    }
  }
}
