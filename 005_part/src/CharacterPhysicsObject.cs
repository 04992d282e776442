using UnityEngine;

/// <summary>
/// The pooled physics body of a character: a rigidbody with a friction joint and the circle
/// collider sized to the character. While taken from the pool it belongs to owner, the character,
/// and its InputRedirect sends presses on it there.
/// </summary>
public class CharacterPhysicsObject : MonoBehaviour, IRigidbodyOwner
{
    public Rigidbody2D physicsRigidbody;
    public FrictionJoint2D frictionJoint;
    public CircleCollider2D effectorTriggerPhysicsObj;

    internal GameObject owner;

    Rigidbody2D IRigidbodyOwner.physicsRigidbody => physicsRigidbody;
}
