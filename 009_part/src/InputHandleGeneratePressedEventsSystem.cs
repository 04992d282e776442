using UnityEngine;
using UnityEngine.EventSystems;
using static InputHandleGenerateEventsUtils;

public class InputHandleGeneratePressedEventsSystem : SimpleSystem<InputHandleEventGenerator> {
    /// <summary>
    /// Sends Over/Out, Down, Pressed, Up and Click events for one handle.
    /// </summary>
    protected override void OnUpdateInstance(InputHandleEventGenerator obj) {
        var go = obj.gameObject;

        var pressedState = obj.GetComponent<InputHandlePressedState>();
        if (!pressedState) {
            return;
        }

        var collection = go.GetComponent<InputEventCollection>();
        var selectionStateState   = go.GetComponent<InputHandleSelectionState>();

        GameObject lastPointerObj = null;
        GameObject pointerObj = null;
        GameObject pointerDownObj = null;
        GameObject currentPointerObj = null;
        if (selectionStateState) {
            pointerObj         = selectionStateState.currentPointerObj;
            pointerDownObj     = selectionStateState.pointerDownObj;
            // currentPointerObj holds the previous object and lastPointerObj the current one; the
            // events below rely on this swap.
            currentPointerObj  = selectionStateState.lastPointerObj;
            lastPointerObj     = selectionStateState.currentPointerObj;
        }

        // A handle about to be destroyed points at nothing, so its last object gets Out events.
        if (go.GetComponent<InputHandleInstanceState>().willBeDestroyed) {
            lastPointerObj = null;
        }

        //Out Over
        if (currentPointerObj != lastPointerObj) {
            if (currentPointerObj) {
                AddInputEvent(collection, InputEventType.Out, currentPointerObj, go);
                AddInputEvent(collection, pressedState.IsPointerPressed ? InputEventType.OutPressed : InputEventType.OutUnpressed, currentPointerObj, go);
            }

            if (lastPointerObj) {
                AddInputEvent(collection, InputEventType.Over, lastPointerObj, go);
                AddInputEvent(collection, pressedState.IsPointerPressed ? InputEventType.OverPressed : InputEventType.OverUnpressed, lastPointerObj, go);
            }
        }

        if (pressedState.IsPointerDown) {
            AddInputEvent(collection, InputEventType.Down, pointerObj, go);
        }

        if (pressedState.IsPointerPressed) {
            AddInputEvent(collection, InputEventType.Pressed, pointerObj, go);
            // Sent once per press, on the first pressed frame over any object.
            if (!pressedState.pressedObjectOnceEventSent && pointerObj) {
                AddInputEvent(collection, InputEventType.PressedOnObjectOnce, pointerObj, go);
                pressedState.pressedObjectOnceEventSent = true;
            }
        }

        if (pressedState.IsPointerUp) {
            AddInputEvent(collection, InputEventType.Up, pointerObj, go);
            
            // Click needs the release over the same object the press began on; a press and release
            // over nothing also match.
            if (pointerDownObj == pointerObj && !pressedState.ignoreNextClickEvent) {
                AddInputEvent(collection, InputEventType.Click, pointerObj, go);
            }
            
            // Reset on release so the next press can send it again.
            pressedState.pressedObjectOnceEventSent = false;
        }
    }
}
