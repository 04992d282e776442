/*
 * Checks whether an interactable Selectable lies under a screen point by raycasting through the
 * current EventSystem. It reuses one pointer event and one hit list across calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class PointerUtils {
    private static PointerEventData pointer;
    private static List<RaycastResult> hits = new List<RaycastResult>();
    public static bool IsSelectableUIElementAtScreenPos(Vector2 screenPos) {
        // Created once and bound to the EventSystem that is current on the first call.
        if (pointer == null) {
            pointer = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        }
        
        pointer.position = screenPos;
        EventSystem.current.RaycastAll(pointer, hits);

        for (int i = 0; i < hits.Count; i++) {
            // A hit counts if it or any parent carries a Selectable, for example text inside a
            // button.
            var selectable = hits[i].gameObject.GetComponentInParent<Selectable>();
            if (selectable && selectable.interactable) {
                return true;
            }
        }

        return false;
    }
}
