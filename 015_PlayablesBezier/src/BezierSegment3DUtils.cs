/*
 * Evaluates single cubic segments: the point and unit tangent at a parameter, a polyline length
 * estimate, and adaptive subdivision into sorted t values. Subdivide seeds a temporary list with 0
 * and 1 and lets SubdivideRecursive insert midpoints wherever the span bends. It then appends the
 * result to the caller's list.
 */
namespace Playables.Bezier
{
    using Unity.Collections;
    using UnityEngine;

    public static class BezierSegment3DUtils
    {
        public static Vector3 GetPoint(BezierSegment3D segment, float t)
        {
            return BezierUtils.GetCubicPoint(t, segment.p0, segment.p1, segment.p2, segment.p3);
        }

        public static Vector3 GetTangent(BezierSegment3D segment, float t)
        {
            // Because the result is normalized, a zero derivative, such as p1 equal to p0 at t=0,
            // yields Vector3.zero.
            return BezierUtils.GetCubicDerivative(t, segment.p0, segment.p1, segment.p2, segment.p3).normalized;
        }

        public static float ApproximateLength(BezierSegment3D segment, int resolution = 10)
        {
            float   length       = 0;
            Vector3 previousPoint = segment.p0;
            // j runs from 0 to resolution inclusive. The j=0 sample equals p0 and adds nothing, so
            // resolution chords are summed; with resolution 2 the samples are t=0, 0.5 and 1.
            for (int j = 0; j < resolution + 1; j++)
            {
                float   t     = (float) j / resolution;
                Vector3 point = GetPoint(segment, t);
                length += (point - previousPoint).magnitude;
                previousPoint = point;
            }

            return length;
        }

        public static void Subdivide(BezierSegment3D segment, NativeList<float> subdivisions, BezierSegmentSubdivideSettings setting)
        {
            // Converts maxAngle into a dot-product threshold. With maxAngle 1, cos(179°) ≈
            // -0.9998, so only nearly straight spans fall below it.
            float angleThresholdDot = Mathf.Cos((180 - setting.maxAngle) * Mathf.Deg2Rad);

            float minDistSqr = setting.minDist * setting.minDist;

            // The temporary list is disposed by the using block, and only its values reach the
            // caller's list.
            using (var tempSubdivisions = new NativeList<float>(Allocator.Temp))
            {
                tempSubdivisions.Add(0);
                tempSubdivisions.Add(1);

                // Inserting starts at index 1, between the seeded 0 and 1.
                SubdivideRecursive(segment,
                                   0,
                                   1,
                                   1,
                                   tempSubdivisions,
                                   angleThresholdDot,
                                   minDistSqr);

                for (int j = 0; j < tempSubdivisions.Length; j++)
                {
                    subdivisions.Add(tempSubdivisions[j]);
                }
            }
        }

        /// <summary>
        /// Returns how many t values it inserted, so the caller can move its own insertion index
        /// past them and keep the list in ascending order.
        /// </summary>
        static int SubdivideRecursive(BezierSegment3D segment,
                                      float            t0,
                                      float            t1,
                                      int              insertionIndex,
                                      NativeList<float> subdivisions,
                                      float             angleThresholdDot,
                                      float             minDistSqr)
        {
            Vector3 p0 = GetPoint(segment, t0);
            Vector3 p1 = GetPoint(segment, t1);

            // A span whose endpoints are closer than minDist is not split further.
            if ((p0 - p1).sqrMagnitude < minDistSqr)
            {
                return 0;
            }

            float   midT   = (t0 + t1) / 2;
            Vector3 midP   = GetPoint(segment, midT);
            Vector3 midTan = GetTangent(segment, midT);

            Vector3 tan02Mid = (p0 - midP).normalized;
            Vector3 tan12Mid = (p1 - midP).normalized;

            // Stops only when both the chord directions seen from the midpoint and the midpoint
            // tangent are nearly opposite, that is, when the span is close to straight.
            if (Vector3.Dot(tan02Mid, tan12Mid) < angleThresholdDot && Vector3.Dot(tan02Mid, midTan) < angleThresholdDot)
            {
                return 0;
            }

            int addedSubdivisions = SubdivideRecursive(segment,
                                                       t0,
                                                       midT,
                                                       insertionIndex,
                                                       subdivisions,
                                                       angleThresholdDot,
                                                       minDistSqr);

            // The left half's inserts occupy positions from insertionIndex onward, so midT goes
            // right after them.
            int subdivisionInsertIndex = insertionIndex + addedSubdivisions;

            // Insert the new subdivision between the corners
            NativeListUtils.Insert(subdivisions, midT, subdivisionInsertIndex);
            addedSubdivisions += 1;
            // The right half inserts after the left inserts and midT.
            insertionIndex    += addedSubdivisions;

            // After the new subdivision, subdivide till corner 2
            addedSubdivisions += SubdivideRecursive(segment,
                                                    midT,
                                                    t1,
                                                    insertionIndex,
                                                    subdivisions,
                                                    angleThresholdDot,
                                                    minDistSqr);

            return addedSubdivisions;
        }
    }
}
