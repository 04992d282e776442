/*
 * Sets this object's WorldRectangle from the listed colliders through
 * WorldRectangleUtils.UpdateBoundsFromColliders, once on enable and again on every update. That
 * shared method holds the union and padding rules.
 */
using System.Collections.Generic;
using UnityEngine;


[ExecuteAlways]
public class WorldRectangleFromColliders : AutoSystemData<WorldRectangleFromColliders>
{
    public List<Collider2D> colliders;
    public Vector2 padding;
    
    [RunInEditMode]
    public class ReactiveSys : ReactiveEnableSystem<WorldRectangleFromColliders>
    {
        protected override void OnEnable(WorldRectangleFromColliders obj)
        {
            // Enabling computes the rect at once instead of waiting for the first update.
            var worldBounds = obj.GetComponent<WorldRectangle>();
            WorldRectangleUtils.UpdateBoundsFromColliders(obj, worldBounds);
        }
    }

    [RunInEditMode]
    public class UpdateSys : SimpleSystem<WorldRectangleFromColliders>
    {
        protected override void OnUpdateInstance(WorldRectangleFromColliders obj)
        {
            var worldBounds = obj.GetComponent<WorldRectangle>();
            WorldRectangleUtils.UpdateBoundsFromColliders(obj, worldBounds);
        }
    }
}
