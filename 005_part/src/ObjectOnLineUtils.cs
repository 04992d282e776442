/*
 * Finds the position and tangent at distance pos along a line, carrying on into a connected line
 * when pos runs past either end. Past the end it samples the first two open outputs and blends
 * them by selectedOutputLine. Before the start it does the same with the first two open inputs and
 * selectedInputLine. Otherwise it samples the line itself.
 */
using Unity.Mathematics;
using UnityEngine;

// Split off in a seperate class, so we can share the impletation for getting a position at a certain distance from the start.
// It is currently used for both objects on lines.
internal static class ObjectOnLineUtils
{
	public static void GetPositionAndTangent(GameObject lineObject, float selectedInputLine, float selectedOutputLine, float pos, out float3 position, out float3 tangent)
	{
		lineObject.GetMultiComponents(out GraphNode graphNode, out LineLength localLineLength);
		if (pos > localLineLength.length
			&& graphNode.openOutputObjects.Count > 0)
		{
			var otherLineObject = graphNode.openOutputObjects[0];
			// With only one open output, both samples come from the same line, so the blend weight
			// has no effect.
			var otherLineObject2 = graphNode.openOutputObjects.Count > 1 ? graphNode.openOutputObjects[1] : otherLineObject;

			var otherLineLength = otherLineObject.GetComponent<LineLength>();
			var otherLineLength2 = otherLineObject2.GetComponent<LineLength>();

			// The distance into the next line is the overshoot past this line's end; e.g. pos 12
			// on a line of length 10 samples 2 along each output.
			var lineSegmentInfo1 = LineLengthUtils.GetSegmentInfoAtLength(otherLineLength.lengthsAlongLine, pos - localLineLength.length);
			var lineSegmentInfo2 = LineLengthUtils.GetSegmentInfoAtLength(otherLineLength2.lengthsAlongLine, pos - localLineLength.length);

			float3 position1 = LineLerpUtils.LerpUnclamped(otherLineObject.GetComponent<LinePositions>().positions, lineSegmentInfo1);
			float3 position2 = LineLerpUtils.LerpUnclamped(otherLineObject2.GetComponent<LinePositions>().positions, lineSegmentInfo2);
			float3 tangent1 = LineLerpUtils.Slerp(otherLineObject.GetComponent<LineTangents>().tangents, lineSegmentInfo1);
			float3 tangent2 = LineLerpUtils.Slerp(otherLineObject2.GetComponent<LineTangents>().tangents, lineSegmentInfo2);

			position = math.lerp(position1, position2, selectedOutputLine);
			// Tangents are blended spherically through Vector3 and cast back to float3, while
			// positions are blended linearly.
			tangent = (float3)Vector3.Slerp(tangent1, tangent2, selectedOutputLine);
		}
		else if (pos < 0
			&& graphNode.openInputObjects.Count > 0)
		{
			var otherLineObject = graphNode.openInputObjects[0];
			var otherLineObject2 = graphNode.openInputObjects.Count > 1 ? graphNode.openInputObjects[1] : otherLineObject;

			var otherLineLength = otherLineObject.GetComponent<LineLength>();
			var otherLineLength2 = otherLineObject2.GetComponent<LineLength>();

			// A negative pos is measured back from each input's own end: pos -3 on an input of
			// length 8 samples at 5.
			var lineSegmentInfo1 = LineLengthUtils.GetSegmentInfoAtLength(otherLineLength.lengthsAlongLine, pos + otherLineLength.length);
			var lineSegmentInfo2 = LineLengthUtils.GetSegmentInfoAtLength(otherLineLength2.lengthsAlongLine, pos + otherLineLength2.length);

			float3 position1 = LineLerpUtils.LerpUnclamped(otherLineObject.GetComponent<LinePositions>().positions, lineSegmentInfo1);
			float3 position2 = LineLerpUtils.LerpUnclamped(otherLineObject2.GetComponent<LinePositions>().positions, lineSegmentInfo2);
			float3 tangent1 = LineLerpUtils.Slerp(otherLineObject.GetComponent<LineTangents>().tangents, lineSegmentInfo1);
			float3 tangent2 = LineLerpUtils.Slerp(otherLineObject2.GetComponent<LineTangents>().tangents, lineSegmentInfo2);

			position = math.lerp(position1, position2, selectedInputLine);
			tangent = (float3)Vector3.Slerp(tangent1, tangent2, selectedInputLine);
		}
		else
		{
			// This branch also handles pos beyond an end when there is no neighbour on that side.
			LinePositions linePositions = lineObject.GetComponent<LinePositions>();
			LineTangents lineTangents = lineObject.GetComponent<LineTangents>();

			LineSegmentInfo lineSegmentInfo = LineLengthUtils.GetSegmentInfoAtLength(localLineLength.lengthsAlongLine, pos);
			tangent = LineLerpUtils.Slerp(lineTangents.tangents, lineSegmentInfo);
			position = LineLerpUtils.LerpUnclamped(linePositions.positions, lineSegmentInfo);
		}
	}
}
