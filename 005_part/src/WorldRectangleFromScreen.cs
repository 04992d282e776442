/*
 * Keeps this object's WorldRectangle matched to the first camera's view, on enable and every
 * update. WorldRectangleUtils.UpdateWorldRectFromScreen applies the optional scale, sub-rect,
 * padding and offset.
 */
using UnityEngine;


public class WorldRectangleFromScreen : AutoSystemData<WorldRectangleFromScreen>
{
    public class ReactiveSys : ReactiveEnableSystem<WorldRectangleFromScreen>
    {
        protected override void OnEnable(WorldRectangleFromScreen obj)
        {
            WorldRectangleUtils.UpdateWorldRectFromScreen(obj);
        }
    }
    
    public class UpdateRectSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((WorldRectangleFromScreen obj) =>
            {
                WorldRectangleUtils.UpdateWorldRectFromScreen(obj);
            });
        }
    }
}
