/*
 * Flag component: when requireUpdate is false, the reactive system does not copy Radius into the
 * collider.
 */
using UnityEngine;

public class CircleColliderRadiusFromRadius : AutoSystemData<CircleColliderRadiusFromRadius>
{
    public bool requireUpdate = true;
}
