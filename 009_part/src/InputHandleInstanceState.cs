/// <summary>
/// Flags a handle for destruction and records whether it survives release. The destroy-prep system
/// sets willBeDestroyed once the press ends, unless keepAliveOnRelease is set, and pooling clears
/// both flags.
/// </summary>
public class InputHandleInstanceState : AutoSystemData<InputHandleInstanceState>, IPoolReturnHandler {
    private bool _willBeDestroyed;
    private bool _keepAliveOnRelease;

    public bool willBeDestroyed {
        get => _willBeDestroyed;
        internal set => _willBeDestroyed = value;
    }

    public bool keepAliveOnRelease {
        get => _keepAliveOnRelease;
        internal set => _keepAliveOnRelease = value;
    }

    public void ResetForPooling() {
        willBeDestroyed   = false;
        keepAliveOnRelease = false;
    }
}
