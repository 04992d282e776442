/*
 * Control point of a cubic Bezier curve, whose handles are stored as positions in the same space
 * as the anchor, not as offsets.
 */
namespace Playables.Bezier
{
    using System;
    using UnityEngine;
    using UnityEngine.Serialization;

    [Serializable]
    public struct BezierCurve3DPoint
    {
        [FormerlySerializedAs("localPosition")]
        public Vector3 position;
        public Vector3 inHandle;
        public Vector3 outHandle;

        public HandleAlignment handleAlignment;

        public enum HandleAlignment
        { Connected, Broken }
    }
}
