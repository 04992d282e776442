/*
 * Lets pointer handles push the fluid of the lines in a target group. Each update, for every line
 * in the group's LineSimulation and every handle of the InputManager, it finds the closest point
 * on the line. It then gets an influence that is 1 within half the line width and falls to 0 at
 * half width plus widthPadding. A pressed handle in reach blends nearby cell velocities toward its
 * velocity along the line tangent, weighted again by distance along the line. When the touched
 * cells reach a line end, it copies that velocity to LineInputState.
 */
using UnityEngine;
using Unity.Mathematics;
using Debug = UnityEngine.Debug;

public class FluidLineInput : AutoSystemData<FluidLineInput>
{
    /// <summary>
    /// Distances along the line, turned into a weight by GetNormalizedInRange; its maximum also
    /// bounds which cells are visited.
    /// </summary>
    public FloatRange influenceRange;
    public float widthPadding = 1;
    /// <summary>
    /// Caps the handle velocity magnitude; the default of infinity leaves it uncapped.
    /// </summary>
    public float maxVelocity = Mathf.Infinity;
    public float influenceMultiplier = 1;

    /// <summary>
    /// True when at least one handle is in reach of at least one line this update.
    /// </summary>
    public bool handleIsClose;

    /// <summary>
    /// Is true when pointer is close to line and pressed
    /// </summary>
    public bool closeHandleIsPressed;

    public class Sys : SimpleSystem<FluidLineInput>
    {
        protected override void OnUpdateInstance(FluidLineInput obj)
        {
            var groupTarget = obj.GetComponent<Fluid1DGroupTarget>();
            if (!groupTarget.targetGroup)
            {
                return;
            }
            
            var lineSimulation = groupTarget.targetGroup.GetComponent<LineSimulation>();

            var inputHandles = FirstInstance<InputManager>.Object.inputHandles;

            // Reset first because the loops only ever set these flags to true, so they end up as
            // an OR over every line and handle.
            obj.handleIsClose = false;
            obj.closeHandleIsPressed = false;

            for(int i = 0; i < lineSimulation.lineObjects.Count; i++)
            {
                var lineObject = lineSimulation.lineObjects[i];
                foreach(var handle in inputHandles)
                {
                    var inputHandleObject = handle.Value;
                    var handlePos = inputHandleObject.GetComponent<InputHandlePositionState>();

                    var fluid = lineObject.GetComponent<Fluid1D>();

                    // Lines without a Fluid1D or with no cells are skipped; the check sits inside
                    // the handle loop, so it repeats per handle.
                    if (!fluid || fluid.cell.Length == 0)
                    {
                        continue;
                    }

                    var linePositions = lineObject.GetComponent<LinePositions>();
                    var widths = lineObject.GetComponent<LineWidth>();
                    var lengths = lineObject.GetComponent<LineLength>();
                    var tangents = lineObject.GetComponent<LineTangents>();
                    var lineLerpData = LinePositionsUtils.GetClosestPointLerpData(linePositions, handlePos.position);
                    var lerpedLineLength = LineLerpUtils.Lerp(lengths.lengthsAlongLine, lineLerpData);
                    var posOnLine = (float3)LineLerpUtils.LerpUnclamped(linePositions.positions, lineLerpData);
                    var width = LineWidthUtils.GetWidth(widths, lineLerpData);
                    var dist = Vector2.Distance(posOnLine.xy, handlePos.position);
                    // From is larger than to, so influence grows as the handle nears the line.
                    // Example: width 4 and widthPadding 1 give from 3, to 2; distance 2.5 gives
                    // 0.5, 2 or less gives 1, 3 or more gives 0.
                    var influence = Mathf.InverseLerp(width/2 + obj.widthPadding, width/2, dist);
                    
                    var handleState = inputHandleObject.GetComponent<InputHandlePressedState>();
                    if(influence > 0)
                    {
                        obj.handleIsClose = true;
                        if (handleState.IsPointerPressed)
                        {
                            obj.closeHandleIsPressed = true;

                            var influenceMaxDist = FloatRangeUtils.Max(obj.influenceRange);
                            var cellRange = LineLengthUtils.GetCellRange(fluid.length, fluid.cell.Length, lineLerpData.id1, lineLerpData.id2, influenceMaxDist);

                            var velocity = Vector2.ClampMagnitude(handlePos.velocity, obj.maxVelocity);

                            var cellSize = Fluid1DUtils.GetCellSize(fluid);

                            for (int id = cellRange.start; id <= cellRange.end; id++)
                            {
                                // Cell id lies at id * cellSize along the line. Example: cellSize
                                // 0.5, id 4, input at length 1.2 gives 0.8.
                                var distFromInput = math.abs(id * cellSize - lerpedLineLength);
                                var inputInfluence = FloatRangeUtils.GetNormalizedInRange(obj.influenceRange, distFromInput) * influence;
                                var cellState = (Fluid1DCell)fluid.cell[id];

                                // Signed speed of the handle along the tangent at the cell's
                                // index, so only motion along the line drives the fluid.
                                var targetVelocity = Vector2.Dot(velocity, (Vector3)tangents.tangents[id]);

                                // Mathf.Lerp clamps its factor to 0..1, so a large
                                // influenceMultiplier makes cells take the target velocity
                                // outright.
                                cellState.velocity = Mathf.Lerp(cellState.velocity,targetVelocity, inputInfluence * obj.influenceMultiplier);

                                // The cast yields a copy, so the change only counts once written
                                // back.
                                fluid.cell[id] = (float2)cellState;

                                DebugExtension.DebugPoint(linePositions.positions[id], Color.magenta, inputInfluence);
                            }

                            var state = lineObject.GetComponent<LineInputState>();
                            if (state)
                            {
                                // Record the handle velocity at a line end when the touched range
                                // reaches the first or last cell.
                                if (cellRange.start <= 0)
                                {
                                    state.startInputVelocity = velocity;
                                }

                                if (cellRange.end >= fluid.cell.Length - 1)
                                {
                                    state.endInputVelocity = velocity;
                                }
                            }

                            // Debug colours: green for a pressed handle in reach, blue for one in
                            // reach but not pressed, red for one out of reach.
                            Debug.DrawLine(handlePos.position, posOnLine, Color.green);
                        }
                        else
                        {
                            Debug.DrawLine(handlePos.position, posOnLine, Color.blue);
                        }
                    }
                    else
                    {
                        Debug.DrawLine(handlePos.position, posOnLine, Color.red);
                    }
                }
            }
        }
    }
}
