/// <summary>
/// Saves the current pressed flag as the previous value that the Down and Up checks compare
/// against.
/// </summary>
public class InputHandlePrePressStateSystem : SimpleSystem<InputHandlePressedState> {
    protected override void OnUpdateInstance(InputHandlePressedState obj) {
        obj.lastPointerPressed = obj.IsPointerPressed;
    }
}
