/*
 * Sets isOverUI when an EventSystem raycast at the handle's screen position returns at least one
 * result with a non-null gameObject.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class InputHandleUISystem : SimpleSystem<InputHandleUIState> {
    /// <summary>
    /// Created on the first update from EventSystem.current and reused afterwards; only its
    /// position changes per call.
    /// </summary>
    PointerEventData eventData;
    static List<RaycastResult> results = new List<RaycastResult>();

    protected override void OnUpdateInstance(InputHandleUIState obj) {
        if (eventData == null) {
            eventData = new PointerEventData(EventSystem.current);
        }

        eventData.position = obj.GetComponent<InputHandleRaycastState>().screenPosition;
        results.Clear();
        EventSystem.current.RaycastAll(eventData, results);

        bool isNotEmpty = false;
        for (int i = 0; i < results.Count; i++) {
            if (results[i].gameObject != null) {
                isNotEmpty = true;
                break;
            }
        }

        // The list is static and shared, so it is emptied before returning.
        results.Clear();
        obj.isOverUI = isNotEmpty;
    }
}
