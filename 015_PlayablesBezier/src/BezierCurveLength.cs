/*
 * Caches the approximate total length of a BezierCurve3D and recomputes it only when the curve
 * reports a change or a recalculation has been requested. For each pair ForEach passes, the nested
 * Sys system sums polyline approximations of every segment and then clears the request.
 */
namespace Playables.Bezier
{
    using UnityEngine;

    public class BezierCurveLength: AutoSystemData<BezierCurveLength>
    {
        public class Sys: UpdateSystem
        {
            public override void OnUpdate()
            {
                ForEach((BezierCurveLength obj, BezierCurve3D curve) =>
                        {
                            // A curve change only sets the request flag; requiredLengthRecalculate
                            // can also be set from outside to force a recompute.
                            if (curve.hasChanged)
                            {
                                obj.requiredLengthRecalculate = true;
                            }
                            
                            if (!obj.requiredLengthRecalculate)
                            {
                                return;
                            }

                            obj.length = 0;
                            // Uses the raw control points without world conversion, so the length
                            // is in the points' stored space; for example, 3 points give 2
                            // segments here.
                            for (int i = 0; i < curve.points.Count - 1; i++)
                            {
                                BezierSegment3D segment = BezierCurve3DPointUtils.GetSegment(curve.points[i], curve.points[i + 1]);
                                obj.length += BezierSegment3DUtils.ApproximateLength(segment, obj.lengthResolution);
                            }

                            if (curve.closed)
                            {
                                BezierSegment3D segment = BezierCurve3DPointUtils.GetSegment(curve.points[curve.points.Count - 1], curve.points[0]);
                                obj.length += BezierSegment3DUtils.ApproximateLength(segment, obj.lengthResolution);
                            }

                            obj.requiredLengthRecalculate = false;
                        });
            }
        }

        public int  lengthResolution
        {
            get => m_lengthResolution;
            set => m_lengthResolution = value;
        }

        public bool requiredLengthRecalculate
        {
            get => m_requiredLengthRecalculate;
            set => m_requiredLengthRecalculate = value;
        }

        public float length
        {
            get => m_length;
            set => m_length = value;
        }

        /// <summary>
        /// Samples per segment passed to ApproximateLength; higher values cost more time and give a
        /// closer estimate.
        /// </summary>
        int   m_lengthResolution      = 30;
        bool  m_requiredLengthRecalculate = true;
        float m_length;
    }
}
