/*
 * Turns a rectangle given in local units into a world-space rect on the same object's
 * WorldRectangle through WorldRectangleUtils.GetWorldBoundsRect, once when enabled and again on
 * every update.
 */
using UnityEngine;


[ExecuteInEditMode]
public class LocalRectangle : AutoSystemData<LocalRectangle>
{
    /// rectangle in local units
    public Rect rect;
    
    [RunInEditMode]
    public class ReactiveSys : ReactiveEnableSystem<LocalRectangle>
    {
        protected override void OnEnable(LocalRectangle obj)
        {
            // Enabling without a WorldRectangle is allowed, and nothing is written then.
            var worldBound = obj.GetComponent<WorldRectangle>();
            if (worldBound != null)
                worldBound.rect = WorldRectangleUtils.GetWorldBoundsRect(obj);
        }
    }

    [RunInEditMode]
    public class UpdateWorldFromLocalSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((LocalRectangle obj, WorldRectangle worldRect) =>
            {
                worldRect.rect = WorldRectangleUtils.GetWorldBoundsRect(obj);
            });
        }
    }
}
