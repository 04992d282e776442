/*
 * In the editor, forces each paired GamePlatform to the platform chosen here, logging a warning
 * when the value differs; outside the editor the system leaves GamePlatform untouched.
 */
using UnityEngine;

public class GamePlatformOverride : AutoSystemData<GamePlatformOverride>
{
    public RuntimePlatform platform;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<GamePlatformOverride, GamePlatform>((obj, platform) =>
            {
                if (!Application.isEditor)
                {
                    return;
                }

                if (platform.platform != obj.platform)
                {
                    platform.platform = obj.platform;
                    Debug.LogWarning($"Platform overridden: {platform.platform}");
                }
            });
        }
    }
}
