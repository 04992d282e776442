/*
 * Turns each handle's press state and changes of its pointer object into pointer events. It adds
 * them in this order to the handle's own collection: Out/Over pairs when the object under the
 * pointer changes, then Down, Pressed, a once-per-press PressedOnObjectOnce, Up and Click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using static InputHandleGenerateEventsUtils;

public class InputHandleGeneratePressedEventsSystem : SimpleSystem<InputHandleEventGenerator> {
    protected override void OnUpdateInstance(InputHandleEventGenerator obj) {
        var go = obj.gameObject;

        var pressedState = obj.GetComponent<InputHandlePressedState>();
        // Handles without a press state produce no events.
        if (!pressedState) {
            return;
        }

        var collection = go.GetComponent<InputEventCollection>();
        var selectionState   = go.GetComponent<InputHandleSelectionState>();

        GameObject newPointerObj = null;
        GameObject pointerObj = null;
        GameObject pointerDownObj = null;
        GameObject previousPointerObj = null;
        // Without a selection state every object stays null, so no Out, Over or once-per-press
        // events are sent.
        if (selectionState) {
            pointerObj         = selectionState.currentPointerObj;
            pointerDownObj     = selectionState.pointerDownObj;
            previousPointerObj = selectionState.lastPointerObj;
            newPointerObj      = selectionState.currentPointerObj;
        }

        // A handle about to be destroyed counts as over nothing, so it sends Out for its last
        // object.
        if (go.GetComponent<InputHandleInstanceState>().willBeDestroyed) {
            newPointerObj = null;
        }

        //Out Over
        if (previousPointerObj != newPointerObj) {
            if (previousPointerObj) {
                AddInputEvent(collection, InputEventType.Out, previousPointerObj, go);
                // The variants record whether the pointer is held. For example, dragging off a
                // button gives Out and then OutPressed.
                AddInputEvent(collection, pressedState.IsPointerPressed ? InputEventType.OutPressed : InputEventType.OutUnpressed, previousPointerObj, go);
            }

            if (newPointerObj) {
                AddInputEvent(collection, InputEventType.Over, newPointerObj, go);
                AddInputEvent(collection, pressedState.IsPointerPressed ? InputEventType.OverPressed : InputEventType.OverUnpressed, newPointerObj, go);
            }
        }

        if (pressedState.IsPointerDown) {
            AddInputEvent(collection, InputEventType.Down, pointerObj, go);
        }

        if (pressedState.IsPointerPressed) {
            AddInputEvent(collection, InputEventType.Pressed, pointerObj, go);
            // The flag limits this event to the first pressed frame that has an object. It is
            // cleared on release.
            if (!pressedState.pressedObjectOnceEventSent && pointerObj) {
                AddInputEvent(collection, InputEventType.PressedOnObjectOnce, pointerObj, go);
                pressedState.pressedObjectOnceEventSent = true;
            }
        }

        if (pressedState.IsPointerUp) {
            AddInputEvent(collection, InputEventType.Up, pointerObj, go);
            
            // Click needs the object at release to equal the one recorded at press. Pressing on A
            // and releasing on B gives no Click, and ignoreNextClickEvent also suppresses it.
            if (pointerDownObj == pointerObj && !pressedState.ignoreNextClickEvent) {
                AddInputEvent(collection, InputEventType.Click, pointerObj, go);
            }
            
            pressedState.pressedObjectOnceEventSent = false;
        }
    }
}
