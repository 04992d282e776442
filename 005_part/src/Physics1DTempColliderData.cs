/*
 * Serializable bundle of a 1D physics body, radius, offset and influence value.
 */
using System;
using UnityEngine;

[Serializable]
public struct Physics1DTempColliderData
{
    public PhysicsBody1D body;
    public Radius radius;
    public float offset;
    public float influence;
}
