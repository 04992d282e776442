/*
 * Turns a 3D Bezier curve into evenly spaced world-space points and tangents and feeds them to the
 * line components. SubdivideSys rebuilds its lists only when the curve reports a change, when the
 * transform matrix differs from the last one seen, or when requiresUpdate is set. It samples each
 * world segment adaptively, then resamples the result at equal arc-length spacing. The copy
 * systems then copy both lists into LinePositions and LineTangents on every update.
 */
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;
using Playables.Bezier;

public class SubdivideBezierCurve : AutoSystemData<SubdivideBezierCurve>
{
    public class Systems : UpdateSystemGroup
    {
        public Systems()
        {
            // Order matters: the copy systems must run after SubdivideSys to pass on this update's
            // result.
            AddSystem<SubdivideSys>();
            AddSystem<CopyPosToLineSys>();
            AddSystem<CopyTangentsToLineSys>();
        }
    }

    public class SubdivideSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SubdivideBezierCurve, BezierCurve3D>((obj, bezierCurve) =>
            {
                if (bezierCurve.hasChanged)
                {
                    obj.requiresUpdate = true;
                }

                // Moving, rotating or scaling the object also forces a rebuild, because the
                // segments are generated in world space.
                var curMatrix = obj.gameObject.transform.localToWorldMatrix;
                if (curMatrix != obj.lastBezierLineMatrix)
                {
                    obj.lastBezierLineMatrix = curMatrix;
                    obj.requiresUpdate = true;
                }
                if (!obj.requiresUpdate)
                    return;

                var outPositions = new NativeList<float3>(Allocator.Temp);
                var outTangents = new NativeList<float3>(Allocator.Temp);

                using (var segments = new NativeList<BezierSegment3D>(Allocator.Temp))
                {
                    BezierCurve3DUtils.GenerateWorldSegments(bezierCurve, segments);

                    var segmentSubdivSettings = BezierSegmentSubdivideSettings.Default;

                    for (int segmentIndex = 0; segmentIndex < segments.Length; segmentIndex++)
                    {
                        var lineSegment = segments[segmentIndex];
                        using (var subdivisionsList = new NativeList<float>(Allocator.Temp))
                        {
                            // Fills parameter values for this segment; a point and a tangent are
                            // sampled at each value and appended in segment order.
                            BezierSegment3DUtils.Subdivide(lineSegment, subdivisionsList, segmentSubdivSettings);
                            for (int pointIndex = 0; pointIndex < subdivisionsList.Length; pointIndex++)
                            {
                                outPositions.Add(BezierSegment3DUtils.GetPoint(lineSegment, subdivisionsList[pointIndex]));
                                outTangents.Add(BezierSegment3DUtils.GetTangent(lineSegment, subdivisionsList[pointIndex]));
                            }
                        }
                    }
                }

                var subdivInfo = new NativeList<LineSegmentInfo>(Allocator.Temp);

                using (var quotients = new NativeArray<float>(outPositions.Length, Allocator.Temp, NativeArrayOptions.ClearMemory))
                {
                    LineSubdivisionUtils.CreateDistancesList(outPositions, quotients);
                    // The last cumulative distance is taken as the total length of the curve.
                    var length = quotients[quotients.Length - 1];
                    var preferredSubdivDist = 1f / obj.subdivCountPerUnit;
                    var reqSubdivisions = length / preferredSubdivDist;
                    // The piece count is rounded down to a whole number, and the spacing widens to
                    // fit. For length 2.6 at 4 per unit, the spacing is 0.25, 10.4 becomes 10
                    // pieces, and the spacing becomes 0.26.
                    reqSubdivisions = (int)reqSubdivisions;
                    preferredSubdivDist = length / reqSubdivisions;
                    // Each subdivInfo entry is then used to interpolate both sample lists, so
                    // positions and tangents stay paired by index.
                    LineSubdivisionUtils.SpaceEqually(quotients, subdivInfo, preferredSubdivDist);
                }

                NativeListUtils.Resize(obj.positions, subdivInfo.Length);
                NativeListUtils.Resize(obj.tangents, subdivInfo.Length);
                for (int subdivIndex = 0; subdivIndex < subdivInfo.Length; subdivIndex++)
                {
                    var subdiv = subdivInfo[subdivIndex];
                    obj.positions[subdivIndex] = LineLerpUtils.LerpUnclamped(outPositions, subdiv);
                    obj.tangents[subdivIndex] = LineLerpUtils.LerpUnclamped(outTangents, subdiv);
                }

                outPositions.Dispose();
                outTangents.Dispose();
                subdivInfo.Dispose();

                // The flag is cleared only after a full rebuild, so a rebuild requested elsewhere
                // waits until this system runs.
                obj.requiresUpdate = false;

                // Strecken für das LineBehaviour soll nur basierend auf der "subdivideten" Liste passieren
                var lineLength = obj.GetComponent<LineLength>();
                // This is set only after a rebuild, so LineLength is asked to recompute only when
                // the points have actually been rebuilt.
                if (lineLength)
                {
                    lineLength.requiresLengthUpdate = true;
                }
            });
        }
    }

    public class CopyPosToLineSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SubdivideBezierCurve, LinePositions>((subdivBezierCurve, linePos) =>
            {
                NativeListUtils.Resize(linePos.positions, subdivBezierCurve.positions.Length);
                // The copy runs on every update, even when nothing was rebuilt.
                subdivBezierCurve.positions.CopyTo(linePos.positions);
            });
        }
    }

    public class CopyTangentsToLineSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SubdivideBezierCurve, LineTangents>((subdivBezierCurve, lineTangents) =>
            {
                NativeListUtils.Resize(lineTangents.tangents, subdivBezierCurve.tangents.Length);
                subdivBezierCurve.tangents.CopyTo(lineTangents.tangents);
            });
        }
    }

    public Unity.Collections.NativeList<Unity.Mathematics.float3> positions;
    public Unity.Collections.NativeList<Unity.Mathematics.float3> tangents;
    private UnityEngine.Matrix4x4 lastBezierLineMatrix;

    private void Awake()
    {
        this.positions = new Unity.Collections.NativeList<Unity.Mathematics.float3>(Unity.Collections.Allocator.Persistent);
        this.tangents = new Unity.Collections.NativeList<Unity.Mathematics.float3>(Unity.Collections.Allocator.Persistent);
    }

    void OnDestroy()
    {
        this.positions.Dispose();
        this.tangents.Dispose();
    }

    /// <summary>
    /// The target number of output pieces per world unit; the actual spacing is rounded as in
    /// SubdivideSys.
    /// </summary>
    public int subdivCountPerUnit = 4;
    /// <summary>
    /// It is true by default, so the first update builds the lists.
    /// </summary>
    public bool requiresUpdate = true;
}
