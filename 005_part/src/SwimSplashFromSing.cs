/*
 * Raises sound-wave flags while a character sings at the surface. In the Swimming state with its
 * Singer singing, it sets triggerSoundWave at most once every 0.6 seconds.
 */
using UnityEngine;

public class SwimSplashFromSing : AutoSystemData<SwimSplashFromSing>
{
    /// <summary>
    /// Starts at 0, so the first wave fires once game time passes 0.6 s.
    /// </summary>
    internal float lastSplashTime;
}

public class SwimSplashFromSingSystem_Update : SimpleSystem<SwimSplashFromSing>
{
    protected override void OnUpdateInstance(SwimSplashFromSing obj)
    {
        var waterSurfaceSplashState = obj.GetComponent<WaterSurfaceSplashState>();
        var state = obj.GetComponent<SwimCharacterState>();

        var currentState = state.currentState;
        if (currentState == SwimCharacterState.State.Swimming)
        {
            var singer = obj.GetComponent<Singer>();
            if (singer.isSinging)
            {
                if (Time.time - obj.lastSplashTime > 0.6f)
                {
                    waterSurfaceSplashState.triggerSoundWave = true;
                    obj.lastSplashTime = Time.time;
                }
            }
        }
    }
}
