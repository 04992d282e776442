/*
 * Evaluates a cubic Bezier curve and its first derivative from four control points.
 */
namespace Playables.Bezier
{
    using UnityEngine;

    public static class BezierUtils
    {
        public static Vector3 GetCubicPoint(float   t,
                                            Vector3 p0,
                                            Vector3 p1,
                                            Vector3 p2,
                                            Vector3 p3)
        {
            float t_ = 1f - t;
            // Bernstein weights (1-t)^3, 3t(1-t)^2, 3t^2(1-t) and t^3 sum to 1; for example, t=0.5
            // gives 0.125, 0.375, 0.375 and 0.125.
            return       Vector3.zero
                   + p0 * t_    * t_    * t_
                   + p1 * t     * 3 * t_ * t_
                   + p2 * 3     * t     * t     * t_
                   + p3 * t     * t     * t;
        }

        public static Vector3 GetCubicDerivative(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // Endpoint derivatives are returned directly, and any t outside 0..1 is clamped to
            // them.
            if (t <= 0f)
            {
                return (p1 - p0) * 3;
            }
            else if (t >= 1f)
            {
                return (p3 - p2) * 3;
            }

            // Expands the curve into power form, c2 t^3 + c1 t^2 + c0 t + p0, and then
            // differentiates it term by term.
            Vector3 c2 = p3 - 3 * p2 + 3 * p1 - p0;
            Vector3 c1 = 3 * p2 - 6 * p1 + 3 * p0;
            Vector3 c0 = 3 * p1 - 3 * p0;
            return 3 * c2 * t * t + 2 * c1 * t + c0;
        }
    }
}
