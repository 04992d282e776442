/*
 * Drops a handle's new press for this frame whenever its raycast screen position is over an
 * interactable UI Selectable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CancelPressOverUISystem : UpdateSystem {
    public override void OnUpdate() {
        ForEach((InputHandlePressedState obj,
                 InputHandleRaycastState raycastState)
            => {
            bool overUI = PointerUtils.IsSelectableUIElementAtScreenPos(raycastState.screenPosition);
            if (overUI) {
                obj.newPointerPressed = false;
            }
        });
    }
}
