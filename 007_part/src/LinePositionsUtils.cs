/*
 * Finds the point on a line closest to a test position and returns it as a segment index pair plus
 * a fraction.
 */
using UnityEngine;

public static class LinePositionsUtils
{
    public static LineSegmentInfo GetClosestPointLerpData(LinePositions linePositions, Vector3 testPos)
    {
        if (linePositions.positions.Length == 0)
        {
            // Return invalid.
            return new LineSegmentInfo(-1, -1, 0);
        }
        if (linePositions.positions.Length == 1)
        {
            return new LineSegmentInfo(0, 0, 0);
        }
        
        float closestSqrDist = float.PositiveInfinity;
        int id1 = -1;
        float lerp = -1;
        for (int i = 0; i < linePositions.positions.Length - 1; i++)
        {
            var p1 = (Vector3)linePositions.positions[i];
            var p2 = (Vector3)linePositions.positions[i + 1];
            
            var normalized = MathUtils.GetNormalizedPositionOnLineSegment(p1, p2, testPos);
            // Each segment gets the test point projected onto it, with the fraction clamped so it
            // stays between the endpoints, and then its squared distance measured. Because the
            // comparison is strict less-than, a tie keeps the earlier segment.
            normalized = Mathf.Clamp01(normalized);
            var newPos = Vector3.Lerp(p1, p2, normalized);

            var sqrDist = (newPos - testPos).sqrMagnitude;
            if (sqrDist < closestSqrDist)
            {
                id1 = i;
                lerp = normalized;
                closestSqrDist = sqrDist;
            }
        }
        return new LineSegmentInfo(id1, id1 + 1, lerp);
    }
}
