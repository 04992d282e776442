/*
 * Copies the sampled newPointerPressed into IsPointerPressed. On IsPointerDown frames it also
 * stores the current position as pointerDownPos, requests a position reset and records the
 * unscaled time.
 */
using UnityEngine;

public class InputHandlePressStateSystem : SimpleSystem<InputHandlePressedState> {
    protected override void OnUpdateInstance(InputHandlePressedState obj) {
        obj.IsPointerPressed = obj.newPointerPressed;

        if (obj.IsPointerDown) {
            var positionState = obj.GetComponent<InputHandlePositionState>();
            positionState.pointerDownPos = positionState.position;
            positionState.requirePositionReset = true;
            obj.pointerDownTime = Time.unscaledTime;
        }

        // ignoreNextClickEvent lasts only until the next frame on which IsPointerUp holds.
        if (obj.IsPointerUp && obj.ignoreNextClickEvent) {
            obj.ignoreNextClickEvent = false;
        }
    }
}
