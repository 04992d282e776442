/*
 * Tests 2D geometry helpers: circle containment and clamping, ellipse containment and line
 * intersections, rect growth, fitting, scaling and normalized mapping, and a rect rotated in its
 * own frame.
 */
using System.Linq;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;
using Xunit;
using static LibAssert;
using Mode = EllipseUtils.LineIntersectionMode;

public class CircleEllipseTests
{
    [Theory]
    [InlineData(4, 5, 1, false, true, 1.6f, 1.8f)]
    [InlineData(2, 1, 1, false, true, 2, 1)]      // the edge itself is outside, and is clamped onto itself
    [InlineData(1.5f, 1, 1, true, false, 1.5f, 1)]
    [InlineData(4, 5, 0, false, false, 1, 1)]     // radius 0 collapses onto the centre
    public void InsideCircleAndClamp(float x, float y, float radius, bool inside, bool clamped, float cx, float cy)
    {
        // For (4, 5) the offset from the centre is (3, 4), of length 5, so clamping to radius 1
        // gives (1 + 0.6, 1 + 0.8). An inside point is returned unchanged together with false.
        var circle = new Circle { center = new Vector2(1, 1), radius = radius };
        Assert.Equal(inside, CircleUtils.IsInside(new Vector2(x, y), circle));
        Assert.Equal(clamped, CircleUtils.Clamp(new Vector2(x, y), circle, out var point));
        Near(new Vector2(cx, cy), point);
    }
    /// <summary>
    /// The ellipse centre is (1, 1) with radii (2, 1), so (3, 1) lies at the end of the x radius.
    /// </summary>
    [Theory]
    [InlineData(3, 1, true)] // the boundary counts as inside
    [InlineData(3, 1.1f, false)]
    public void InsideEllipse(float x, float y, bool inside)
        => Assert.Equal(inside, EllipseUtils.IsInside(new float2(x, y), new float2(1, 1), new float2(2, 1)));
    // Ellipse centred at (1,1) with radii (radiusX, 1).
    [Theory]
    [InlineData(2, -2, 1, 4, 1, Mode.Segment, new[] { 3f, 1, -1, 1 })]
    [InlineData(2, 1, 1, 2, 1, Mode.Segment, new float[0])]        // both crossings lie beyond the segment
    [InlineData(2, 1, 1, 2, 1, Mode.Infinite, new[] { 3f, 1, -1, 1 })]
    [InlineData(2, -2, 2, 4, 2, Mode.Segment, new[] { 1f, 2 })]    // tangent: one point
    [InlineData(0, -2, 1, 4, 1, Mode.Infinite, new float[0])]      // zero radius
    [InlineData(2, -2, 1, -2, 1, Mode.Infinite, new float[0])]     // zero-length line
    public void EllipseLineIntersections(float radiusX, float x1, float y1, float x2, float y2, Mode mode, float[] expected)
    {
        // The line y = 1 meets radius 2 at x = 3 and x = −1, which come out in that order. The
        // segment from 1 to 2 lies inside, so only the infinite line finds them. The line y = 2
        // touches the top at (1, 2). Points compare within 1e-4.
        var results = new NativeList<float2>(Allocator.Temp);
        results.Add(new float2(7, 7)); // cleared first
        EllipseUtils.FindEllipseSegmentIntersections(new float2(1, 1), new float2(radiusX, 1), new float2(x1, y1), new float2(x2, y2), results, mode);
        Assert.Equal(expected, results.ToArray().SelectMany(p => new[] { p.x, p.y }), (a, b) => Mathf.Abs(a - b) < 1e-4f);
    }
    [Fact]
    public void ExpandAndEncapsulateGrowTheRect()
    {
        // Padding lowers y by bottom (4) and adds top plus bottom to the height, giving y = −4 and
        // height 17, with x = −1 and width 13. The point (5, −1) stretches x to 0..5 and y to
        // −1..1.
        Rect grown = new Rect(0, 0, 10, 10), padded = grown, merged = new Rect(0, 0, 1, 1), withPoint = merged;
        RectUtils.Expand(ref grown, 1);
        RectUtils.Expand(ref padded, new Padding { left = 1, right = 2, top = 3, bottom = 4 });
        RectUtils.EncapsulateRect(ref merged, new Rect(2, 2, 1, 1));
        RectUtils.EncapsulatePoint(ref withPoint, new Vector2(5, -1));
        Is(grown, -1, -1, 12, 12);
        Is(padded, -1, -4, 13, 17);
        Is(merged, 0, 0, 3, 3);
        Is(withPoint, 0, -1, 5, 2);
    }
    /// <summary>
    /// A square at −2 is pushed to 0 and one at 8 pulled back to 6, keeping size 4.
    /// </summary>
    [Theory]
    [InlineData(-2, 4, 0, 4)]
    [InlineData(8, 4, 6, 4)]
    [InlineData(-1, 12, 0, 10)] // too large: shrunk to the outside rect
    public void KeepInsideFitsIntoOuterRect(float position, float size, float expectedPosition, float expectedSize)
        => Is(RectUtils.KeepInside(new Rect(position, position, size, size), new Rect(0, 0, 10, 10)), expectedPosition, expectedPosition, expectedSize, expectedSize);
    [Fact]
    public void ScaleAroundCenterAndNormalizedMapping()
    {
        // Scaling (0, 0, 4, 2) by (2, 3) about its centre (2, 1) gives size 8 × 6 and corner (2 −
        // 4, 1 − 3). Normalized x 0.5 of a rect 10 wide at x = 2 starts at 7, and the point (0.5,
        // 0.5) maps to (7, 14) with z dropped.
        var rect = new Rect(0, 0, 4, 2);
        RectUtils.ScaleAroundCenter(ref rect, new Vector3(2, 3, 0));
        Is(rect, -2, -2, 8, 6);
        rect = new Rect(2, 4, 10, 20);
        Is(RectUtils.GetNormalizedPartUnclamped(rect, Rect.MinMaxRect(0.5f, 0, 1.5f, 1)), 7, 4, 10, 20);
        Near(new Vector3(7, 14, 0), RectUtils.NormalizedToPointUnclamped(rect, new Vector3(0.5f, 0.5f, 7)));
    }
    [Fact]
    public void RotatedRectWorksInItsRotatedFrame()
    {
        // Local points are rotated 90° and then offset by origin, so the local centre (1, 1)
        // becomes (−1, 1) + (1, 0) = (0, 1), and the corners span x −1..1 and y 0..2.
        var rotated = new RotatedRect { rectangle = new Rect(0, 0, 2, 2), origin = new Vector2(1, 0), rotation = 90 };
        Near(new Vector2(0, 1), rotated.center);
        Is(rotated.boundsRect, -1, 0, 2, 2);
        RectUtils.EncapsulatePoint(ref rotated, new Vector2(1, 3)); // local (3, 0)
        Is(rotated.rectangle, 0, 0, 3, 2);
    }
}
