/*
 * While a handle is pressed, sends one Touch event per object in its touched list on each update.
 * Handles without a touch state are skipped.
 */
using static InputHandleGenerateEventsUtils;

public class InputHandleGenerateTouchEventsSystem : SimpleSystem<InputHandleEventGenerator> {
    protected override void OnUpdateInstance(InputHandleEventGenerator obj) {
        var go = obj.gameObject;
        var collection = go.GetComponent<InputEventCollection>();
        var pressedState = obj.GetComponent<InputHandlePressedState>();
        var touchState = go.GetComponent<InputHandleTouchState>();
        if (!touchState) {
            return;
        }

        if (pressedState.IsPointerPressed) {
            foreach (var touchTarget in touchState.touchedObjects) {
                AddInputEvent(collection, InputEventType.Touch, touchTarget, go);
            }
        }
    }
}
