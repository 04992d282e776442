/*
 * Checks the Bezier helpers against hand-worked values: point, tangent, chord-sum length and
 * adaptive subdivision on a fixed arch, then curves built from components, whose points become
 * world-space segments, and the length system that caches a curve's length. The curve tests start
 * from FrameLoop.Reset and create the systems they need in a local SystemsPool.
 */
using System.Linq;
using Playables.Bezier;
using Unity.Collections;
using UnityEngine;
using Xunit;
using static LibAssert;

public class BezierSegmentTests
{
    /// <summary>
    /// Runs from (0,0) up through handles (0,1) and (1,1) to (1,0), symmetric about x = 0.5.
    /// </summary>
    static readonly BezierSegment3D Arch = new BezierSegment3D { p0 = Vector3.zero, p1 = new Vector3(0, 1), p2 = new Vector3(1, 1), p3 = new Vector3(1, 0) };
    [Fact]
    public void PointOnCubicSegment()
    {
        // At t = 0.5 the Bernstein weights are 1/8, 3/8, 3/8, 1/8, giving (0.5, 0.75); at t = 0.25
        // they are 27/64, 27/64, 9/64, 1/64, giving x = 10/64 and y = 36/64.
        Near(new Vector3(0.5f, 0.75f, 0), BezierSegment3DUtils.GetPoint(Arch, 0.5f));
        Near(new Vector3(0.15625f, 0.5625f, 0), BezierSegment3DUtils.GetPoint(Arch, 0.25f));
    }
    /// <summary>
    /// Out-of-range t is clamped, so the tangent there is p1 - p0 = (0,1) at the start and p3 - p2
    /// = (0,-1) at the end.
    /// </summary>
    [Theory]
    [InlineData(0.25f, 0.6f, 0.8f)] // derivative (1.125, 1.5, 0)
    [InlineData(-1, 0, 1)]          // before the start: the start direction
    [InlineData(2, 0, -1)]          // past the end: the end direction
    public void TangentIsTheNormalizedDerivative(float t, float x, float y)
        => Near(new Vector3(x, y, 0), BezierSegment3DUtils.GetTangent(Arch, t));
    [Fact]
    public void LengthSumsChords()
    {
        var straight = new BezierSegment3D { p1 = new Vector3(1, 0), p2 = new Vector3(2, 0), p3 = new Vector3(3, 0) };
        // Evenly spaced control points on a line give length 3 for any chord count.
        Assert.Equal(3, BezierSegment3DUtils.ApproximateLength(straight, 10), 1e-4f);
        // Two chords meet at (0.5, 0.75), each of length sqrt(0.25 + 0.5625).
        Assert.Equal(2 * Mathf.Sqrt(0.8125f), BezierSegment3DUtils.ApproximateLength(Arch, 2), 1e-4f); // via P(0.5)
    }
    [Fact]
    public void SubdivideAppendsSpansThatAreEachStraight()
    {
        var list = new NativeList<float>(Allocator.Temp);
        // The value already in the list shows that Subdivide appends instead of clearing.
        list.Add(7);
        BezierSegment3DUtils.Subdivide(Arch, list, BezierSegmentSubdivideSettings.Default);
        var ts = list.ToArray();
        Assert.Equal((7f, 0f, 1f), (ts[0], ts[1], ts[ts.Length - 1]));
        Assert.Contains(0.5f, ts);
        // cos 179 degrees is about -0.99985: a span counts as straight when the angle at its
        // midpoint between its two end points is wider than 179 degrees.
        float straightDot = Mathf.Cos(179 * Mathf.Deg2Rad);
        for (int i = 1; i + 1 < ts.Length; i++)
        {
            Vector3 a = BezierSegment3DUtils.GetPoint(Arch, ts[i]), b = BezierSegment3DUtils.GetPoint(Arch, ts[i + 1]);
            Vector3 mid = BezierSegment3DUtils.GetPoint(Arch, (ts[i] + ts[i + 1]) / 2);
            Assert.True(ts[i] < ts[i + 1]);
            // Spans whose end points are under 0.01 apart pass whatever their angle.
            Assert.True((a - b).magnitude < 0.01f || Vector3.Dot((a - mid).normalized, (b - mid).normalized) < straightDot, $"span {ts[i]}..{ts[i + 1]}");
        }
    }
}

public class BezierCurveTests
{
    public BezierCurveTests() => FrameLoop.Reset();
    /// <summary>
    /// Handles are points in the curve's local space, not offsets from the point's position.
    /// </summary>
    static BezierCurve3DPoint Point(float x, float y, float inX = 0, float inY = 0, float outX = 0, float outY = 0)
        => new BezierCurve3DPoint { position = new Vector3(x, y), inHandle = new Vector3(inX, inY), outHandle = new Vector3(outX, outY) };
    static BezierSegment3D[] WorldSegments(BezierCurve3D curve)
    {
        var segments = new NativeList<BezierSegment3D>(Allocator.Temp);
        BezierCurve3DUtils.GenerateWorldSegments(curve, segments);
        return segments.ToArray();
    }
    [Theory]
    [InlineData(false, 2)]
    [InlineData(true, 3)] // the last segment wraps round to the first point
    public void WorldSegmentsJoinNeighbouringPoints(bool closed, int count)
    {
        var curve = new GameObject().AddComponent<BezierCurve3D>();
        curve.transform.position = new Vector3(10, 0, 0);
        curve.transform.localScale = new Vector3(2, 2, 2);
        curve.closed = closed;
        curve.points.AddRange(new[] { Point(0, 0, -1, 0, 1, 0), Point(0, 2, 0, 1, 0, 3), Point(2, 2, 1, 2, 3, 2) });
        var segments = WorldSegments(curve);
        Assert.Equal(count, segments.Length);
        // Open gives 2 segments, the last from points[1] to points[2]; closed gives 3, the last
        // from points[2] to points[3 % 3] = points[0].
        BezierCurve3DPoint a = curve.points[count - 1], b = curve.points[count % 3];
        var last = segments[count - 1];
        // Position (10,0,0) and uniform scale 2 map local v to (10,0,0) + 2v, for handles as well
        // as positions.
        Vector3 World(Vector3 v) => new Vector3(10, 0, 0) + 2 * v;
        Assert.Equal(new[] { World(a.position), World(a.outHandle), World(b.inHandle), World(b.position) }, new[] { last.p0, last.p1, last.p2, last.p3 });
    }
    [Fact]
    public void UnderARectTransformPointsAreNormalizedToTheRect()
    {
        var go = new GameObject();
        go.AddComponent<RectTransform>(); // 100 x 100 around its pivot: (-50, -50) .. (50, 50)
        var curve = go.AddComponent<BezierCurve3D>();
        curve.points.AddRange(new[] { Point(0, 0, outX: 1, outY: 0.5f), Point(1, 1, inX: 0.5f, inY: 1) });
        // Local 0..1 stretches across the rect as -50 + 100v, so (1, 0.5) becomes (50, 0) and
        // (0.5, 1) becomes (0, 50).
        var s = WorldSegments(curve).Single();
        Assert.Equal(new[] { new Vector3(-50, -50), new Vector3(50, 0), new Vector3(0, 50), new Vector3(50, 50) }, new[] { s.p0, s.p1, s.p2, s.p3 });
    }
    [Fact]
    public void LengthIsTheSumOfTheSegmentsRecalculatedAfterAChange()
    {
        var curve = new GameObject().AddComponent<BezierCurve3D>();
        // All handles lie on the x axis between the points, so the curve is the straight line from
        // 0 to 3.
        curve.points.AddRange(new[] { Point(0, 0, 1, 0, 1, 0), Point(3, 0, 2, 0) });
        var length = curve.gameObject.AddComponent<BezierCurveLength>();
        var pool = new SystemsPool();
        void Run() => pool.GetOrCreateSystem<BezierCurveLength.Sys>().OnUpdate();
        Run();
        Assert.Equal(3, length.length, 1e-3f);
        // Clearing hasChanged hides the next edit from the length system until hasChanged is set
        // again.
        pool.GetOrCreateSystem<BezierCurve3D.ResetHasChanged>().OnUpdate();
        curve.points[1] = Point(6, 0, 4, 0);
        Run();
        Assert.Equal(3, length.length, 1e-3f); // unchanged curve: not recalculated
        curve.hasChanged = true;
        Run();
        Assert.Equal(6, length.length, 1e-3f);
        curve.closed = curve.hasChanged = true;
        Run();
        Assert.Equal(12, length.length, 1e-3f); // plus the straight way back from (6,0) through (0,0) and (1,0)
    }
}
