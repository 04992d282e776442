/*
 * Projects a handle's screenPosition into the world by casting a ray from raycastCamera onto
 * inputPlane and storing the point as the handle's position.
 */
using UnityEngine;

public class InputHandleRaycastToPositionSystem : SimpleSystem<InputHandleRaycastState> {
    protected override void OnUpdateInstance(InputHandleRaycastState obj) {
        var positionState = obj.GetComponent<InputHandlePositionState>();

        obj.mouseRay = obj.raycastCamera.ScreenPointToRay(obj.screenPosition);
        obj.inputPlane.Raycast(obj.mouseRay, out var distance);
        positionState.position = obj.mouseRay.GetPoint(distance);
    }
}
