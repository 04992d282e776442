/*
 * Each update, edit mode included, copies the RectTransform's local rect into WorldRectangle,
 * moved by the world position; scale and rotation are ignored.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WorldRectangleFromTransform : AutoSystemData<WorldRectangleFromTransform>
{
    [RunInEditMode]
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((WorldRectangleFromTransform obj, WorldRectangle rectComp, Transform transform) =>
            {
                // A plain Transform keeps a zero-size rect, so the result is a point at the
                // position.
                Rect rect = default;
                if (transform is RectTransform tr)
                    rect = tr.rect;
                
                // A 2x2 rect centred at 0 on an object at (5,1) ends up centred at (5,1).
                rect.center += (Vector2)transform.position;

                rectComp.rect = rect;
            });
        }
    }
}
