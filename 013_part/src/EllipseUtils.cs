/*
 * Works with axis-aligned ellipses given by a center and per-axis radii, offering a point test and
 * line intersections found by substituting the parametric line pt1 + d·u into the ellipse equation
 * and solving the resulting quadratic in u.
 */
using UnityEngine;
using Unity.Mathematics;
using Unity.Collections;

public static class EllipseUtils
{
    public enum LineIntersectionMode {
        Infinite,
        Segment
    }

    public static bool IsInside(float2 point, float2 ellipseCenter, float2 ellipseRadius)
    {
        var pointLocal = point - ellipseCenter;
        return pointLocal.x * pointLocal.x / (ellipseRadius.x * ellipseRadius.x) + 
               pointLocal.y * pointLocal.y / (ellipseRadius.y * ellipseRadius.y) <= 1f;
    }

    public static void FindEllipseSegmentIntersections(
        float2 ellipseCenter, float2 ellipseRadius, float2 pt1, float2 pt2, NativeList<float2> results, LineIntersectionMode intersectionMode = LineIntersectionMode.Segment)
    {
        // Cleared first, so every early return leaves the caller's list empty.
        results.Clear();
        
        // A zero radius or coincident endpoints would make a divisor zero below.
        if (ellipseRadius.x == 0 || ellipseRadius.y == 0 || (pt1.x == pt2.x && pt1.y == pt2.y))
        {
            return;
        }

        ellipseRadius.x = math.abs(ellipseRadius.x);
        ellipseRadius.y = math.abs(ellipseRadius.y);
    
        pt1 -= ellipseCenter;
        pt2 -= ellipseCenter;
    
        float2 d = pt2 - pt1;
    
        float2 pt1Square = pt1 * pt1;
        float2 dSquare = d * d;
        float2 rSquare = ellipseRadius * ellipseRadius;
    
        float a = dSquare.x / rSquare.x + dSquare.y / rSquare.y;
        float b = 2 * (pt1.x * d.x / rSquare.x + pt1.y * d.y / rSquare.y);
        float c = pt1Square.x / rSquare.x + pt1Square.y / rSquare.y - 1;
    
        const int resultCount = 2;
        NativeList<float> roots = new NativeList<float>(resultCount, Allocator.Temp);
        // Example: unit circle, pt1 (-2,0), pt2 (2,0) gives a=16, b=-16, c=3, det 64, roots 0.75
        // and 0.25, i.e. points (1,0) and (-1,0).
        float det = b * b - 4 * a * c;
        if (det == 0)
        {
            roots.Add(-b / 2 / a);
        }
        else if (det > 0)
        {
            var sqrtDet = math.sqrt(det);
            roots.Add((-b + sqrtDet) / 2 / a);
            roots.Add((-b - sqrtDet) / 2 / a);
        }

        for (var i = 0; i < roots.Length; i++)
        {
            var u = roots[i];
            // Segment mode keeps only roots between pt1 (u=0) and pt2 (u=1).
            if (intersectionMode == LineIntersectionMode.Infinite || (u >= 0 && u <= 1))
            {
                // Adds the center back so results are in the caller's coordinates.
                var intersectPt = ellipseCenter + pt1 + d * u;
                results.Add(intersectPt);
            }
        }

        roots.Dispose();
    }
}
