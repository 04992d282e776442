using UnityEngine;

/// <summary>
/// The pooled input collider of a character. While taken from the pool it belongs to owner, the
/// character, and its InputRedirect sends presses on it there.
/// </summary>
public class CharacterInputObject : MonoBehaviour, IRigidbodyOwner
{
    public Rigidbody2D physicsRigidbody;
    public BoxCollider2D inputCollider;

    internal GameObject owner;

    Rigidbody2D IRigidbodyOwner.physicsRigidbody => physicsRigidbody;
}
