/*
 * When a CircleColliderRadiusFromRadius is enabled and its requireUpdate flag is set, copies the
 * object's Radius value into its CircleCollider2D radius.
 */
using UnityEngine;

public class CircleColliderRadiusFromRadiusSystem_Reactive : ReactiveEnableSystem<CircleColliderRadiusFromRadius>
{
    protected override void OnEnable(CircleColliderRadiusFromRadius obj)
    {
        if (!obj.requireUpdate)
            return;
        
        var circleCollider = obj.GetComponent<CircleCollider2D>();
        var radius = obj.GetComponent<Radius>();

        circleCollider.radius = radius.value;
        
        obj.requireUpdate = true;
    }
}
