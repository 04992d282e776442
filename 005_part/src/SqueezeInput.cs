/*
 * References to the squeeze character's physics body object and its collider object.
 */
using UnityEngine;

public class SqueezeInput : AutoSystemData<SqueezeInput>
{
    public GameObject physicsSourceObject;
    public GameObject physicsColliderObject;
}
