/*
 * Chooses the vsync count and target frame rate on each update from the display refresh rate and
 * the FrameTickManager fps, then applies both to QualitySettings and Application. The refresh rate
 * is read only once per instance, because the private flag guarding it is cleared after the first
 * read and is set nowhere else.
 */
using UnityEngine;

public class FpsManager : AutoSystemData<FpsManager>
{
    public GameObject ingameState;

    internal bool limitGameFps;

    internal int desiredFrameRate;
    internal int targetFrameRate;
    internal int vsyncCount;
    internal int refreshRate;

    private bool requireRefreshRateUpdate = true;

    public class Sys : SimpleSystem<FpsManager>
    {
        protected override void OnUpdateInstance(FpsManager obj)
        {
            // The in-game fps applies only while ingameState is active and limitGameFps is set.
            // Otherwise the desired rate falls back to the refresh rate.
            bool isInGame = obj.ingameState.activeSelf && obj.limitGameFps;

            int desiredFps = FirstInstance<FrameTickManager>.Object.fps;

            if (obj.requireRefreshRateUpdate)
            {
                RuntimePlatform platform = FirstInstance<GamePlatform>.Object.platform;
                if (platform == RuntimePlatform.IPhonePlayer)
                {
                    obj.refreshRate = 120;
                }
                else
                {
                    obj.refreshRate = Screen.currentResolution.refreshRate;

                    // When Screen reports a refresh rate of 0, 60 is used instead.
                    if (obj.refreshRate == 0)
                        obj.refreshRate = 60;
                }

                // Don't require refresh rate update
                obj.requireRefreshRateUpdate = false;
            }

            obj.desiredFrameRate = isInGame ? desiredFps : obj.refreshRate;

            // After many tests, I've found that manually adjusting
            // the FPS somewhat can have a positive impact on the
            // steady loop stability
            const float fpsAdjustment = 0.98f;
            // Dividing the refresh rate by 0.98 first pushes a near-integer ratio slightly up, so
            // flooring gives the intended count. Example: 60 Hz at 30 fps gives 61.2 / 30 = 2.04,
            // which floors to 2. 60 Hz at 60 fps gives 1.02, which floors to 1. A desired rate
            // above the refresh rate floors to 0, and Max raises that to 1.
            int vsyncCount = Mathf.FloorToInt(obj.refreshRate / fpsAdjustment
                / obj.desiredFrameRate);
            int actualVsyncCount = Mathf.Max(1, vsyncCount);
            
            switch (FirstInstance<GamePlatform>.Object.platform)
            {
                // On iPhone vsync is turned off and the frame rate is paced by targetFrameRate
                // alone.
                case RuntimePlatform.IPhonePlayer:
                    obj.vsyncCount = 0;
                    obj.targetFrameRate = obj.desiredFrameRate;
                    break;

                // WebGL is paced by the vsync count alone, with targetFrameRate set to 0.
                case RuntimePlatform.WebGLPlayer:
                    obj.vsyncCount = actualVsyncCount;
                    obj.targetFrameRate = 0;
                    break;
                
                // Other platforms set both values, with the target equal to the refresh rate
                // divided by the vsync count. For example, 60 / 2 gives 30.
                default:
                    obj.vsyncCount = actualVsyncCount;
                    obj.targetFrameRate = obj.refreshRate / obj.vsyncCount;
                    break;
            }

            Application.targetFrameRate = obj.targetFrameRate;
            QualitySettings.vSyncCount = obj.vsyncCount;
        }
    }
}
