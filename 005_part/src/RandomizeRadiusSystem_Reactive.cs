/*
 * On enable, draws a float radius between minRadius and maxRadius, stores it in Radius and copies
 * it to the CircleCollider2D.
 */
using UnityEngine;

public class RandomizeRadiusSystem_Reactive : ReactiveEnableSystem<RandomizedRadius>
{
    protected override void OnEnable(RandomizedRadius obj)
    {
        var circleCollider = obj.GetComponent<CircleCollider2D>();
        var radius = obj.GetComponent<Radius>();

        radius.value = Random.Range(obj.minRadius, obj.maxRadius);

        circleCollider.radius = radius.value;
    }
}
