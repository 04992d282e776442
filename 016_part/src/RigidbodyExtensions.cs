/*
 * Turns a torque into two opposite vertical forces one unit either side of the point, scaled by
 * inertia, so net force is zero.
 */
using UnityEngine;

public static class RigidbodyExtensions
{
    public static void AddTorqueAtPosition(this Rigidbody2D rb, float torque, Vector2 rotationPoint, ForceMode2D forceMode = ForceMode2D.Force)
    {
        rb.AddForceAtPosition(-Vector2.up * torque * rb.inertia, rotationPoint + Vector2.right, forceMode);
        rb.AddForceAtPosition(Vector2.up * torque * rb.inertia, rotationPoint - Vector2.right, forceMode);
    }
}
