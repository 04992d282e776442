using UnityEngine;

public static class CharacterIntentUtils 
{
    /// <summary>
    /// Returns the point on the line from target to source at targetDist from the target, or
    /// sourcePos when no move is needed. For example, source (10,0), target (0,0), dist 4 in
    /// Towards mode gives (4,0). Any direction other than Away or Towards moves both in and out.
    /// </summary>
    public static Vector2 GetPos(Vector2 sourcePos, Vector2 targetPos, float targetDist, TargetReachDirection targetDirection)
    {
        Vector2 offset = sourcePos - targetPos;

        bool targetAwayDir = targetDirection == TargetReachDirection.Away;
        bool targetTowardsDir = targetDirection == TargetReachDirection.Towards;

        float currentDist = offset.magnitude;
        
        // A zero offset has no direction to normalise, so this guard also prevents a division by
        // zero below.
        bool alreadyAtDistance = Mathf.Approximately(currentDist, 0f);
        
        // source is already at the target position
        if (alreadyAtDistance)
            return sourcePos;
        
        // in towards mode
        // already close enough
        if (targetTowardsDir && currentDist < targetDist)
            return sourcePos;
        
        // in away mode
        // already far enough
        if (targetAwayDir && currentDist > targetDist)
            return sourcePos;
        
        // target is new position
        return targetPos + (offset / currentDist) * targetDist;
    }

    /// <summary>
    /// Calculate total reach distance to a target gameobject.
    /// </summary>
    public static float GetReachDistance(
        Radius fromObjectRadius,
        GameObject targetObject,
        float radiusOffset = 0f,
        float additionalReachDistance = 0f
    )
    {
        // A missing target, or a target without Radius, falls through to just
        // additionalReachDistance.
        return GetReachDistance(
            fromObjectRadius: fromObjectRadius,
            targetObjectRadius: targetObject ? targetObject.GetComponent<Radius>() : null,
            radiusOffset: radiusOffset,
            additionalReachDistance: additionalReachDistance
        );
    }
    
    /// <summary>
    /// Calculate total reach distance to a target radius component.
    /// </summary>
    public static float GetReachDistance(
        Radius fromObjectRadius,
        Radius targetObjectRadius,
        float radiusOffset = 0f,
        float additionalReachDistance = 0f
    )
    {
        // we got a radius
        if (targetObjectRadius != null)
        {
            // A missing source radius counts as 0.
            var fromRadius = fromObjectRadius != null ? fromObjectRadius.value : 0f;
            // A target radius at or near zero ignores the source radius as well. For example,
            // radii 0.5 and 0.3 with offset -0.1 and additional reach 1 give max(0, 0.7) + 1 =
            // 1.7.
            var targetRadius = targetObjectRadius.value > 0.0001f
                ? targetObjectRadius.value + fromRadius
                : 0f;
            
            // add the total distance
            return Mathf.Max(0f, targetRadius + radiusOffset) + additionalReachDistance;
        }
        
        // otherwise we just use the provided reach distance
        return additionalReachDistance;
    }
}
