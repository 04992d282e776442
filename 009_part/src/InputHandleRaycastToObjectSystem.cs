/*
 * Finds the object under a handle's position with a 2D point overlap limited to layerMask,
 * resolving it through InputHandleUtils.GetInputObject. The previous result moves into
 * lastPointerObj, and currentPointerObj is null when nothing is hit.
 */
using UnityEngine;

public class InputHandleRaycastToObjectSystem : SimpleSystem<InputHandleSelectionState> {
    protected override void OnUpdateInstance(InputHandleSelectionState obj) {
        var positionState = obj.GetComponent<InputHandlePositionState>();
        GameObject newPointerObj = null;
        var hit = Physics2D.OverlapPoint(positionState.position, obj.layerMask);
        if (hit) {
            newPointerObj = InputHandleUtils.GetInputObject(hit);
        }

        obj.lastPointerObj = obj.currentPointerObj;
        obj.currentPointerObj = newPointerObj;

        var stateComponent = obj.GetComponent<InputHandlePressedState>();
        // pointerDownObj changes only on IsPointerDown frames, so it keeps the object hit then, or
        // null.
        if (stateComponent.IsPointerDown) {
            obj.pointerDownObj = obj.currentPointerObj;
        }

    }
}
