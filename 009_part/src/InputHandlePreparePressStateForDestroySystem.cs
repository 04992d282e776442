/// <summary>
/// Marks a handle for destruction once its new press is false, unless it is kept alive, and forces
/// the press off for any handle that is marked.
/// </summary>
public class InputHandlePreparePressStateForDestroySystem : SimpleSystem<InputHandleInstanceState> {
    protected override void OnUpdateInstance(InputHandleInstanceState obj) {
        var pressedState = obj.GetComponent<InputHandlePressedState>();
        if (!obj.keepAliveOnRelease) {
            if (!pressedState.newPointerPressed) {
                obj.willBeDestroyed = true;
            }
        }

        // Also applies when keepAliveOnRelease is set, if willBeDestroyed was already true.
        if (obj.willBeDestroyed) {
            pressedState.newPointerPressed = false;
        }
    }
}
