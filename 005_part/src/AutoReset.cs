/// <summary>
/// Per-object inactivity timer state: the reset delay in seconds, an input flag, timestamps, and
/// reset and load progress flags.
/// </summary>
public class AutoReset : AutoSystemData<AutoReset>
{
    public float autoResetTime = 10;

    internal bool hasInput;
    internal bool isResetting;
    internal bool isLoading;
    internal float lastInputTime;
    internal float currentTime;

    internal bool initialized;
}
