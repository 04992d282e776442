/*
 * Copies the sibling Renderer's world-space bounds into WorldRectangle as a Rect through GetRect,
 * once on enable and again on every update.
 */
using UnityEngine;

[ExecuteAlways]
public class WorldRectangleFromRendererBounds : AutoSystemData<WorldRectangleFromRendererBounds>
{
    [RunInEditMode]
    public class ReactiveSys : ReactiveEnableSystem<WorldRectangleFromRendererBounds>
    {
        protected override void OnEnable(WorldRectangleFromRendererBounds obj)
        {
            var rect = obj.GetComponent<WorldRectangle>();
            // Enabling reads the Renderer directly, so the object needs one.
            rect.rect = obj.GetComponent<Renderer>().bounds.GetRect();
        }
    }

    [RunInEditMode]
    public class UpdateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((WorldRectangleFromRendererBounds obj, WorldRectangle rect, Renderer renderer) =>
            {
                rect.rect = renderer.bounds.GetRect();
            });
        }
    }
}
