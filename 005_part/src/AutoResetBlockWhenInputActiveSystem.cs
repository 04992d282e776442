/// <summary>
/// Sets hasInput on each AutoReset while the pointer is pressed. While an InputManager exists it
/// never clears the flag; CheckForAutoResetSys does that after reading it.
/// </summary>
public class AutoResetBlockWhenInputActiveSystem : SimpleSystem<AutoReset>
{
    protected override void OnUpdateInstance(AutoReset obj)
    {
        var inputManager = FirstInstance<InputManager>.Object;
        if (!inputManager)
        {
            obj.hasInput = false;
            return;
        }

        if (inputManager.IsPointerPressed)
        {
            obj.hasInput = true;
        }
    }
}
