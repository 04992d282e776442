/*
 * Resolves the point that the target forces aim at. A position-source component on the object
 * redirects the lookup to its sourceObject; otherwise the object itself is used. The result is
 * passed through GetObjectOrReference. The code then prefers a WorldRectangle's center, then a
 * Position2D, then the transform position. A missing target or reference yields Vector2.zero.
 */
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferForce_ToTarget_PositionSource.
/// </summary>
public class ForceBufferForce_ToTarget_PositionSource : AutoSystemData<ForceBufferForce_ToTarget_PositionSource>
{
    public GameObject sourceObject;
}

public static class ForceBufferForce_ToTarget_PositionSourceUtils {
    public static Vector2 GetTargetPosition(GameObject obj) {
        var sourceComponent =  obj.gameObject.GetComponent<ForceBufferForce_ToTarget_PositionSource>();

        // When the source component exists but sourceObject is unassigned, the result is zero
        // rather than the object's own position.
        var target = sourceComponent ? sourceComponent.sourceObject : obj.gameObject;
        if (target == null) {
            return Vector2.zero;
        }

        target = target.GetObjectOrReference();
        if (target == null) {
            return Vector2.zero;
        }

        var worldRectangle = target.GetComponent<WorldRectangle>();
        if (worldRectangle) {
            return worldRectangle.rect.center;
        }

        var position2d = target.GetComponent<Position2D>();

        if (position2d) {
            return position2d.position;
        }

        // The implicit Vector3-to-Vector2 conversion drops z.
        return target.transform.position;
    }
}
