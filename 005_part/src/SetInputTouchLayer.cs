/*
 * On each update, every instance writes its layer mask into the first InputManager, so with
 * several instances the last one iterated wins.
 */
using Playables.SystemFramework;
using UnityEngine;

public class SetInputTouchLayer : AutoSystemData<SetInputTouchLayer>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((SetInputTouchLayer obj) =>
            {
                FirstInstance<InputManager>.Object.currentLayerMask = obj.layerMask;
            });
        }
    }
    
    /// <summary>
    /// -1 sets every bit, so all layers are touchable by default.
    /// </summary>
    public LayerMask layerMask = -1;
}
