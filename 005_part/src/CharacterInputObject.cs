using UnityEngine;

/// <summary>
/// The pooled input collider of a character: a box collider on a rigidbody, both on this object.
/// While taken from the pool it belongs to owner, the character, and its InputRedirect sends
/// presses on it there.
/// </summary>
public class CharacterInputObject : MonoBehaviour, IRigidbodyOwner
{
    public Rigidbody2D physicsRigidbody { get; private set; }
    internal BoxCollider2D inputCollider;

    internal GameObject owner;

    void Awake()
    {
        physicsRigidbody = GetComponent<Rigidbody2D>();
        inputCollider = GetComponent<BoxCollider2D>();
    }
}
