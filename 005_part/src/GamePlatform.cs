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
            // Every GamePlatform follows the running platform; GamePlatformOverride.Sys, which runs
            // after this one, replaces it in the editor.
            ForEach<GamePlatform>(platform => { platform.platform = Application.platform; });
        }
    }
}
