/*
 * Interpolates a width between two points by a segment fraction, without clamping it.
 */
using Unity.Mathematics;
using UnityEngine;

public static class LineWidthUtils
{
    public static float GetWidth(LineWidth line, LineSegmentInfo info)
    {
        return Mathf.Lerp(line.widths[info.id1], line.widths[info.id2], info.lerp);
    }
}
