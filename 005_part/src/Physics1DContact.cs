using System;
using UnityEngine;

/// <summary>
/// Holds one contact between two 1D bodies, which are referred to by int index.
/// </summary>
[Serializable]
public struct Physics1DContact
{
    /// <summary>
    /// The first of the ordered pairs of objects that are in contact.
    /// </summary>
    public int obj1;

    /// <summary>
    /// The second of the ordered pairs of objects that are in contact.
    /// </summary>
    public int obj2;

    /// <summary>
    /// The direction of the collision.
    /// </summary>
    public int dir;

    /// <summary>
    /// The offset during the collision.
    /// </summary>
    public float collisionOffset;
    
    /// <summary>
    /// The impulse magnitude exerted during the collision.
    /// </summary>
    public float collisionImpulse;
}
