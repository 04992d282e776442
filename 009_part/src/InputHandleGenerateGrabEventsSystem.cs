/*
 * Drives each handle's grab state from its press state and current pointer object. It adds
 * StartGrab, UpdateGrab and EndGrab events to the handle's collection and registers the handle on
 * the grabbed Grabbable. A grab starts on the press frame, or later while the pointer is held if
 * the target allows grabbing while pressed. It updates on each held frame and ends on release.
 * Resetting the state after EndGrab and removing the handle from the grabbable's list are left to
 * the cleanup systems.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using static InputHandleGenerateEventsUtils;

static class InputHandleGenerateEventsUtils {
    /// <summary>
    /// Builds one event and appends it to the collection. The pressed, grab and touch event systems
    /// share it through a static using.
    /// </summary>
    public static void AddInputEvent(InputEventCollection collection, InputEventType type, GameObject targetObject, GameObject inputHandleObject) {
        var eventData = new InputEventData {
            inputHandleObject = inputHandleObject,
            targetObject = targetObject,
            type = type
        };
        
        collection.events.Add(eventData);
    }
}

public class InputHandleGenerateGrabEventsSystem : SimpleSystem<InputHandleEventGenerator> {
    protected override void OnUpdateInstance(InputHandleEventGenerator obj) {
        var go = obj.gameObject;

        var grabState = go.GetComponent<InputHandleGrabState>();
        // Handles without a grab state never grab.
        if (!grabState) {
            return;
        }

        var collection = go.GetComponent<InputEventCollection>();
        var selectionState   = go.GetComponent<InputHandleSelectionState>();
        var pressedState  = obj.GetComponent<InputHandlePressedState>();

        if (pressedState.IsPointerDown) {
            // Each handle holds at most one object, because an existing grab blocks a new one.
            if (grabState.grabbedObj == null && IsGrabbable(selectionState.currentPointerObj)) {
                grabState.grabbedObj = selectionState.currentPointerObj;
                grabState.grabState = InputGrabState.StartGrab;
                // The grabbable's list lets physics and cleanup systems find this handle. It is
                // removed once its state reads EndGrab.
                grabState.grabbedObj.GetComponent<Grabbable>().grabbingHandles.Add(go);
                AddInputEvent(collection, InputEventType.StartGrab, grabState.grabbedObj, go);
            }
        }
        else if (pressedState.IsPointerPressed) {
            if (grabState.grabbedObj == null) {
                // A pointer that is held down and moved onto a grabbable starts the grab here,
                // without a new down frame.
                if (IsGrabbable(selectionState.currentPointerObj) && DoGrabOnPressed(selectionState.currentPointerObj)) {
                    grabState.grabbedObj = selectionState.currentPointerObj;
                    grabState.grabState  = InputGrabState.StartGrab;
                    grabState.grabbedObj.GetComponent<Grabbable>().grabbingHandles.Add(go);
                    AddInputEvent(collection, InputEventType.StartGrab, grabState.grabbedObj, go);
                }
            }
            else {
                // Sent on every held frame after the start frame, even when the pointer has moved
                // off the grabbed object.
                grabState.grabState = InputGrabState.UpdateGrab;
                AddInputEvent(collection, InputEventType.UpdateGrab, grabState.grabbedObj, go);
            }
        }

        // Checked apart from the branches above. On the release frame the pointer is neither down
        // nor pressed, so only this block runs. grabbedObj stays set until the reset system clears
        // it.
        if (pressedState.IsPointerUp && grabState.grabbedObj != null) {
            grabState.grabState = InputGrabState.EndGrab;
            AddInputEvent(collection, InputEventType.EndGrab, grabState.grabbedObj, go);
        }
    }

    /// <summary>
    /// True only for a live object whose Grabbable component has grabbing enabled.
    /// </summary>
    static bool IsGrabbable(GameObject targetObject) {
        if (!targetObject) return false;
        var grabbable = targetObject.GetComponent<Grabbable>();
        if (!grabbable) return false;

        return grabbable.grabEnabled;
    }

    /// <summary>
    /// True only when the object has a Grabbable that allows a grab to start while the pointer is
    /// already pressed.
    /// </summary>
    static bool DoGrabOnPressed(GameObject targetObject) {
        if (!targetObject) return false;
        var grabbable = targetObject.GetComponent<Grabbable>();
        if (!grabbable) return false;

        return grabbable.grabOnPressed;
    }
}
