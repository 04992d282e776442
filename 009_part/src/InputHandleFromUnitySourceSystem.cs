/*
 * Sets each handle's screen position from Unity's legacy input: the mouse for id -1 when no touch
 * is active, otherwise the touch whose finger id matches.
 */
using UnityEngine;

public class InputHandleFromUnitySourceSystem : SimpleSystem<InputHandleUnitySource> {
    protected override void OnUpdateInstance(InputHandleUnitySource obj) {
        var raycastState = obj.GetComponent<InputHandleRaycastState>();
        if (obj.inputId == -1 && Input.touchCount == 0) {
            raycastState.screenPosition = Input.mousePosition;
            return;
        }
        
        // If no touch matches the id, the position keeps its previous value.
        for (int i = 0; i < Input.touchCount; ++i) {
            var touch = Input.GetTouch(i);
            if (touch.fingerId == obj.inputId) {
                raycastState.screenPosition = touch.position;
                return;
            }
        }
    }
}
