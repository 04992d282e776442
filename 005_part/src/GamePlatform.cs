using UnityEngine;

/// <summary>
/// Holds the platform the game behaves as, written from Application.platform.
/// </summary>
public class GamePlatform : AutoSystemData<GamePlatform>
{
    internal RuntimePlatform platform;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            // Runs only on objects that carry both GamePlatformOverride and GamePlatform.
            ForEach<GamePlatformOverride, GamePlatform>((obj, platform) => { platform.platform = Application.platform; });
        }
    }
}
