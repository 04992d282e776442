/*
 * Tests points against a circle and projects outside points onto its boundary; the single-result
 * Clamp delegates to the out overload.
 */
using UnityEngine;

public static class CircleUtils
{
    public static bool IsInside(Vector2 position, Circle circle)
    {
        // Compares squared lengths to skip a square root; a point exactly on the edge counts as
        // outside.
        return (position - circle.center).sqrMagnitude < circle.radius * circle.radius;
    }
    
    public static Vector2 Clamp(Vector2 position, Circle circle)
    {
        Clamp(position, circle, out var clampedPoint);
        return clampedPoint;
    }
    
    // Returns true if the position was clamped to the circle
    public static bool Clamp(Vector2 position, Circle circle, out Vector2 clampedPoint)
    {
        if (circle.radius <= Mathf.Epsilon)
        {
            clampedPoint = circle.center;
            return false;
        }
        
        var localPosition = position - circle.center;
        var distance = localPosition.magnitude;
        
        if (distance < circle.radius)
        {
            clampedPoint = position;
            return false;
        }
        
        // Scales the unit direction to the radius: center (0,0), radius 2, point (3,4) gives
        // distance 5 and result (1.2,1.6).
        clampedPoint = circle.center + localPosition / distance * circle.radius;
        return true;
    }
}
