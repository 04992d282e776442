/*
 * Marks a collider as belonging to ownerObject, which the owner collector reports instead of the
 * collider's rigidbody object or its own object.
 */
using UnityEngine;

public class TriggerColliderOwnerReference : AutoSystemData<TriggerColliderOwnerReference>
{
    public GameObject ownerObject;
}
