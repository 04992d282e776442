/*
 * On each update, every instance writes its touch settings into the first InputManager, so with
 * several instances the last one iterated wins.
 */
using Playables.SystemFramework;

public class SetInputTouchSettings : AutoSystemData<SetInputTouchSettings>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((SetInputTouchSettings obj) =>
            {
                FirstInstance<InputManager>.Object.touchSettings = obj.touchSettings;
            });
        }
    }
    
    public TouchSettings touchSettings = TouchSettings.Default;
}
