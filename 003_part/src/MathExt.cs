/*
 * Finds where two 3D lines, each given as a point plus a direction, cross, and reports the
 * crossing as a multiple of the first direction.
 */
using UnityEngine;

public static class MathExt
{
    public static bool LineLineIntersection(out float pointAlongLine1, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
    {
        pointAlongLine1 = 0f;
        Vector3 offset = linePoint2 - linePoint1;
        Vector3 crossVec = Vector3.Cross(lineVec1, lineVec2);
        Vector3 crossOffset = Vector3.Cross(offset, lineVec2);
        float planarFactor = Vector3.Dot(offset, crossVec);
        // Lines that are not coplanar within 1E-05 never meet, and parallel ones fail at the zero
        // cross check below.
        if (planarFactor >= 1E-05f || planarFactor <= -1E-05f)
        {
            return false;
        }

        float crossSqrMagnitude = crossVec.sqrMagnitude;
        if (crossSqrMagnitude == 0f)
        {
            return false;
        }

        pointAlongLine1 = Vector3.Dot(crossOffset, crossVec) / crossSqrMagnitude;
        return true;
    }
}
