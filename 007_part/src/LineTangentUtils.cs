/*
 * Looks up the tangent at a distance along a line object. It finds the segment in the cumulative
 * lengths and slerps the two stored tangents, and Vector3.Slerp clamps the fraction to the
 * segment.
 */
using Unity.Mathematics;
using UnityEngine;

public static class LineTangentUtils
{
    public static float3 GetTangent(this GameObject lineObj, float pos)
    {
        var length = lineObj.GetComponent<LineLength>();
        var tangents = lineObj.GetComponent<LineTangents>();
        
        var lengthSegment = LineLengthUtils.GetSegmentInfoAtLength(length.lengthsAlongLine, pos);
        return LineLerpUtils.Slerp(tangents.tangents, lengthSegment);
    }
}
