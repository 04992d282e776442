using UnityEngine;

/// <summary>
/// Copies the object's transform position into its position state on each update, so the transform
/// drives the handle's position.
/// </summary>
public class InputHandleTransformToPositionState : AutoSystemData<InputHandleTransformToPositionState> {
    public class Sys : SimpleSystem<InputHandleTransformToPositionState> {
        protected override void OnUpdateInstance(InputHandleTransformToPositionState obj) {
            obj.GetComponent<InputHandlePositionState>().position = obj.transform.position;
        }
    }
}
