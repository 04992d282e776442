using UnityEngine;

public static class RectRaycast
{
    /// <summary>
    /// Where a ray starting inside a rectangle leaves it. The rectangle is in the local space of
    /// transform; the ray and the result are in world space.
    /// </summary>
    public static Vector2 RaycastFromInsideRect(Rect rect, Matrix4x4 transform, Ray ray)
    {
        var inverse = transform.inverse;
        Vector2 origin = inverse.MultiplyPoint(ray.origin);
        Vector2 direction = inverse.MultiplyVector(ray.direction);

        var distance = float.PositiveInfinity;
        if (direction.x > 0) distance = Mathf.Min(distance, (rect.xMax - origin.x) / direction.x);
        if (direction.x < 0) distance = Mathf.Min(distance, (rect.xMin - origin.x) / direction.x);
        if (direction.y > 0) distance = Mathf.Min(distance, (rect.yMax - origin.y) / direction.y);
        if (direction.y < 0) distance = Mathf.Min(distance, (rect.yMin - origin.y) / direction.y);
        if (float.IsInfinity(distance))
            distance = 0;

        return transform.MultiplyPoint(origin + direction * distance);
    }
}
