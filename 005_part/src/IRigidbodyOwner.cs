/*
 * Lets an object expose its 2D rigidbody through one read-only property.
 */
using UnityEngine;

public interface IRigidbodyOwner
{
    Rigidbody2D physicsRigidbody { get; }
}
