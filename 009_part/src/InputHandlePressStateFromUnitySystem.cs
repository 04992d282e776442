/*
 * Samples Unity input into each handle's newPointerPressed on every update. An inputId of -1 reads
 * the left mouse button. Any other id counts as pressed only while a touch with that fingerId is
 * present.
 */
using UnityEngine;

public class InputHandlePressStateFromUnitySystem : SimpleSystem<InputHandleUnitySource> {
    protected override void OnUpdateInstance(InputHandleUnitySource obj) {
        var state = obj.GetComponent<InputHandlePressedState>();
        if (obj.inputId == -1) {
            state.newPointerPressed = Input.GetMouseButton(0);
        }
        else {
            // Starts false, so a finger that has left the touch list reads as released.
            state.newPointerPressed = false;
            for (int i = 0; i < Input.touchCount; i++) {
                if (Input.GetTouch(i).fingerId == obj.inputId) {
                    state.newPointerPressed = true;
                    break;
                }
            }
        }
    }
}
