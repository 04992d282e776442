/// <summary>
/// Holds whether the handle is over UI. Only code inside the assembly can set it.
/// </summary>
public class InputHandleUIState : AutoSystemData<InputHandleUIState> {
    private bool _isOverUI;

    public bool isOverUI {
        get => _isOverUI;
        internal set => _isOverUI = value;
    }
}
