/*
 * Tuning for BezierSegment3DUtils.Subdivide: maxAngle, in degrees, sets how far from straight a
 * span may bend, and minDist sets the shortest span worth splitting.
 */
namespace Playables.Bezier
{
    public struct BezierSegmentSubdivideSettings
    {
        public float maxAngle;
        public float minDist;
        public float minTangentAddDist;

        /// <summary>
        /// The defaults split spans bending by about a degree or more, down to spans 0.01 units
        /// long.
        /// </summary>
        public static readonly BezierSegmentSubdivideSettings Default = new BezierSegmentSubdivideSettings()
                                                                        {
                                                                                maxAngle          = 1,
                                                                                minDist           = 0.01f,
                                                                                minTangentAddDist = 1
                                                                        };
    }
}
