/*
 * Turns a curve's control points into BezierSegment3D values, one for each pair of consecutive
 * points. GetSegment pairs the points as stored. GenerateWorldSegments first passes each point
 * through NormalizedToWorld and then appends the segments to a list the caller owns.
 * NormalizedToWorld maps the point through a RectTransform's rect when the transform is one, then
 * applies the transform to reach world space.
 */
namespace Playables.Bezier
{
    using Unity.Collections;
    using UnityEngine;

    public static class BezierCurve3DPointUtils
    {
        /// <summary>
        /// The first point's outgoing handle and the second point's incoming handle become the
        /// inner control points, and no space conversion is applied.
        /// </summary>
        public static BezierSegment3D GetSegment(BezierCurve3DPoint bezierPoint, BezierCurve3DPoint bezierPoint1)

        {
            return new BezierSegment3D()
                   {
                           p0 = bezierPoint.position,
                           p1 = bezierPoint.outHandle,
                           p2 = bezierPoint1.inHandle,
                           p3 = bezierPoint1.position
                   };
        }

        static BezierCurve3DPoint NormalizedToLocal(Rect rect, BezierCurve3DPoint p)
        {
            p.position  = RectUtils.NormalizedToPointUnclamped(rect, p.position);
            p.inHandle  = RectUtils.NormalizedToPointUnclamped(rect, p.inHandle);
            p.outHandle = RectUtils.NormalizedToPointUnclamped(rect, p.outHandle);
            return p;
        }

        static BezierCurve3DPoint LocalToWorld(Transform transform, BezierCurve3DPoint p)
        {
            p.position = transform.TransformPoint(p.position);
            p.inHandle = transform.TransformPoint(p.inHandle);
            p.outHandle = transform.TransformPoint(p.outHandle);
            return p;
        }

        public static BezierCurve3DPoint NormalizedToWorld(Transform transform, BezierCurve3DPoint p)
        {
            RectTransform rectTransform = transform as RectTransform;

            // Only a RectTransform supplies a rect; for a plain Transform the points are taken as
            // already local.
            if (rectTransform)
            {
                p = NormalizedToLocal(rectTransform.rect, p);
            }

            p = LocalToWorld(transform, p);
            return p;
        }
    }

    public static class BezierCurve3DUtils
    {
        public static void GenerateWorldSegments(BezierCurve3D curve, NativeList<BezierSegment3D> segments)
        {
            for (int i = 0; i < curve.points.Count; i++)
            {
                BezierSegment3D segment = new BezierSegment3D();

                int nextPointIndex = i + 1;

                // The last point links back to point 0 only on closed curves; open curves stop
                // here. So n points give n-1 segments, or n when the curve is closed.
                if (i == curve.points.Count - 1)
                {
                    if (!curve.closed)
                    {
                        return;
                    }

                    nextPointIndex = 0;
                }

                BezierCurve3DPoint p0 = curve.points[i];
                BezierCurve3DPoint p3 = curve.points[nextPointIndex];

                p0 = BezierCurve3DPointUtils.NormalizedToWorld(curve.transform, p0);
                p3 = BezierCurve3DPointUtils.NormalizedToWorld(curve.transform, p3);

                segment.p0 = p0.position;
                segment.p1 = p0.outHandle;
                segment.p2 = p3.inHandle;
                segment.p3 = p3.position;

                // Segments are appended, and entries already in the list are kept.
                segments.Add(segment);
            }
        }
    }
}
