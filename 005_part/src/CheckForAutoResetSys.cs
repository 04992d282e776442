/// <summary>
/// Drives the inactivity timeout for each AutoReset. Re-enabling disarms it, and recorded input
/// re-arms it and restarts the clock. Once more than autoResetTime seconds of unscaled real time
/// pass without input, it sets isResetting.
/// </summary>
public class CheckForAutoResetSys : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((AutoReset autoReset, EnableDisableCheck enableDisable) =>
        {
            if (enableDisable.wasEnabled)
            {
                autoReset.initialized = false;
            }
        });

        ForEach((AutoReset autoReset) =>
        {
            autoReset.currentTime = UnityEngine.Time.realtimeSinceStartup;
            if (autoReset.hasInput)
            {
                autoReset.initialized = true;
                autoReset.lastInputTime = autoReset.currentTime;
                autoReset.hasInput = false;
            }

            // With autoResetTime 10 and the last input at 100 s, the check triggers at 110.5 s;
            // isResetting keeps it from triggering twice.
            if (autoReset.initialized && !autoReset.isResetting && (autoReset.currentTime - autoReset.lastInputTime > autoReset.autoResetTime))
            {
                AutoResetStaticState.wasAutoResetting = true;
                autoReset.isResetting = true;
                UnityEngine.Debug.Log("Auto reset after " + autoReset.autoResetTime + " seconds...");
            }
        });
    }
}
