/*
 * Four control points of one cubic Bezier segment, with p0 and p3 as endpoints.
 */
namespace Playables.Bezier
{
    using UnityEngine;

    public struct BezierSegment3D
    {
        public Vector3 p0;
        public Vector3 p1;
        public Vector3 p2;
        public Vector3 p3;
    }
}
