/*
 * A second system on FluidLineInput that kicks the sideways motion of lines instead of their
 * fluid. It handles each MouseDown event on each group line that has LineNormalPhysics. It finds
 * the closest point and weighs closeness as FluidLineInput does. It then adds the input velocity
 * along the line normal, scaled by 0.1 and the weights, to nearby normal-physics cell velocities.
 */
using UnityEngine;
using Unity.Mathematics;
using Debug = UnityEngine.Debug;
using static Unity.Mathematics.math;

public class TestFluidInputNormalPhysicsSys : SimpleSystem<FluidLineInput>
{
    protected override void OnUpdateInstance(FluidLineInput obj)
    {
        var targetGroupGroup = obj.GetComponent<Fluid1DGroupTarget>();
        if (!targetGroupGroup.targetGroup)
        {
            return;
        }

        var lineSimulation = targetGroupGroup.targetGroup.GetComponent<LineSimulation>();

        for (int i = 0; i < lineSimulation.lineObjects.Count; i++)
        {
            var lineObject = lineSimulation.lineObjects[i];

            var events = lineObject.GetComponent<InputEventCollection>();

            for(int ev = 0; ev < events.events.Count; ev ++)
            {
                var inputEvent = events.events[ev];

                if(inputEvent.type == InputEventType.MouseDown)
                {
                    var inputHandle = inputEvent.inputHandleObject.GetComponent<InputHandlePositionState>();
                    var linePhysics = lineObject.GetComponent<LineNormalPhysics>();

                    if (linePhysics)
                    {
                        var linePositions = lineObject.GetComponent<LinePositions>();
                        var widths = lineObject.GetComponent<LineWidth>();
                        var lengths = lineObject.GetComponent<LineLength>();
                        var tangents = lineObject.GetComponent<LineTangents>();
                        var lineLerpData = LinePositionsUtils.GetClosestPointLerpData(linePositions, inputHandle.position);
                        var lerpedLineLength = LineLerpUtils.Lerp(lengths.lengthsAlongLine, lineLerpData);
                        var posOnLine = LineLerpUtils.LerpUnclamped(linePositions.positions, lineLerpData);
                        var width = LineWidthUtils.GetWidth(widths, lineLerpData);
                        var dist = Vector2.Distance(posOnLine.xy, inputHandle.position);
                        var influence = Mathf.InverseLerp(width / 2 + obj.widthPadding, width / 2, dist);
                        // Tangent crossed with +z gives a normal in the xy plane: tangent (1,0,0)
                        // gives (0,−1,0).
                        var normal = math.cross( LineLerpUtils.Slerp(tangents.tangents, lineLerpData), new float3(0,0,1));

                        if (influence > 0)
                        {


                            var influenceMaxDist = FloatRangeUtils.Max(obj.influenceRange);
                            // The cell count comes from currState, not the fluid, so this works at
                            // the normal-physics resolution.
                            var cellRange = LineLengthUtils.GetCellRange(lengths.length, linePhysics.currState.Length, lineLerpData.id1, lineLerpData.id2, influenceMaxDist);

                            // Example: length 20 over 40 states gives 0.5.
                            var cellSize = lengths.length / linePhysics.currState.Length;

                            for (int id = cellRange.start; id <= cellRange.end; id++)
                            {
                                var distFromInput = math.abs(id * cellSize - lerpedLineLength);
                                var inputInfluence = FloatRangeUtils.GetNormalizedInRange(obj.influenceRange, distFromInput) * influence;
                                var cellState = (LineNormalPhysics.State)linePhysics.currState[id];

                                // Adds an impulse instead of blending toward a target, so repeated
                                // events keep accumulating.
                                cellState.velocity += dot(inputHandle.velocity, normal) * 0.1f * inputInfluence;

                                // The cast yields a copy, so it is written back.
                                linePhysics.currState[id] = (float2)cellState;

                                // Maps the state index onto the position array by integer
                                // division: 100 positions, 40 states and id 13 give 32.
                                var posId = id * linePositions.positions.Length / linePhysics.currState.Length;
                                DebugExtension.DebugPoint(linePositions.positions[posId], Color.magenta, inputInfluence);
                            }

                            // Green when the input is in reach, red when it is not.
                            Debug.DrawLine(inputHandle.position, posOnLine, Color.green);
                        }
                        else
                        {
                            Debug.DrawLine(inputHandle.position, posOnLine, Color.red);
                        }
                    }
                    
                }
            }
        }

    }
}
