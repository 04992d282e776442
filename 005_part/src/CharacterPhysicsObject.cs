using UnityEngine;

/// <summary>
/// The pooled physics body of a character: a rigidbody with a friction joint and the circle
/// collider sized to the character, all on this object. While taken from the pool it belongs to
/// owner, the character, and its InputRedirect sends presses on it there.
/// </summary>
public class CharacterPhysicsObject : MonoBehaviour, IRigidbodyOwner
{
    public Rigidbody2D physicsRigidbody { get; private set; }
    internal FrictionJoint2D frictionJoint;
    internal CircleCollider2D effectorTriggerPhysicsObj;

    internal GameObject owner;

    void Awake()
    {
        physicsRigidbody = GetComponent<Rigidbody2D>();
        frictionJoint = GetComponent<FrictionJoint2D>();
        effectorTriggerPhysicsObj = GetComponent<CircleCollider2D>();
    }
}
