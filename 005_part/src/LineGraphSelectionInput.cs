/*
 * Turns the stick direction at each end of the current line into a requested branch index for
 * LineGraphGroupTransfer. For each object it gathers the open neighbours at both ends and samples
 * each neighbour's tangent near the junction, oriented by the direction of travel. It then picks
 * whichever of the first two open neighbours lies at the smaller angle to the stick. The choice
 * goes into inputOption of the matching SelectionState, which the transfer system eases toward.
 */
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

public class LineGraphSelectionInput : AutoSystemData<LineGraphSelectionInput>
{
    //length of line measured from the output for which the direction is calculated
    public float tangentDistance = 5;
    public class Sys : UpdateSystem
    {
        /// <summary>
        /// Returns 0 when inputDir lies along tangent0 and 1 when it lies along tangent1; e.g.
        /// angles of 10° and 30° give 0.25. If both angles are 0 the division yields NaN, which
        /// fails the caller's &lt; 0.5 test and so picks the second option.
        /// </summary>
        static float GetLerpBetweenAngles(Vector2 inputDir, float3 optionTangent0, float3 optionTangent1)
        {
            float3 inputDir3 = new float3(inputDir, 0);
            var angle0 = SmallestAngleBetweenLines((Vector3)optionTangent0, (Vector3)inputDir3);
            var angle1 = SmallestAngleBetweenLines((Vector3)optionTangent1, (Vector3)inputDir3);

            return angle0 / (angle0 + angle1);
        }

        /// <summary>
        /// Angle between undirected lines in degrees, 0 to 90; the absolute cosine makes (1,0,0)
        /// and (-1,0,0) give 0, and a near-zero vector also gives 0.
        /// </summary>
        public static float SmallestAngleBetweenLines(Vector3 from, Vector3 to)
        {
            var denominator = Mathf.Sqrt(from.sqrMagnitude * to.sqrMagnitude);

            if(denominator < 1e-15f)
                return 0;

            var dot = Vector3.Dot(from, to);
            var cosFromto = dot / denominator;
            var angle = Mathf.Acos(Mathf.Abs(cosFromto));

            return angle * Mathf.Rad2Deg;
        }

        public override void OnUpdate()
        {
            ForEach((ObjectOnLine objOnLine, PhysicsBody1D physicsBody, LineGraphSelectionInput obj, LineGraphGroupTransfer transferState) =>
            {
                var graphNode = objOnLine.lineObject.GetComponent<GraphNode>();
                var lineInputState = objOnLine.lineObject.GetComponent<LineInputState>();

                // Temp lists, disposed at the end of each lambda call by the using declarations.
                using var inputOpenIndices = new NativeList<int>(Allocator.Temp);
                using var outputOpenIndices = new NativeList<int>(Allocator.Temp);

                using var input0Tangent = new NativeList<float3>(Allocator.Temp);
                using var output0Tangent = new NativeList<float3>(Allocator.Temp);

                    for (int i = 0; i < graphNode.openInputObjects.Count; i++)
                    {
                        if (graphNode.openInputObjects[i].GetComponent<ChannelOpenState>().isOutputOpen)
                        {
                            inputOpenIndices.Add(i);
                        }
                    }
                    for (int i = 0; i < graphNode.openOutputObjects.Count; i++)
                    {
                        if (graphNode.openOutputObjects[i].GetComponent<ChannelOpenState>().isInputOpen)
                        {
                            outputOpenIndices.Add(i);
                        }
                    }

                    // Mathf.Sign returns 1 for zero velocity, so a resting object keeps tangents
                    // as sampled and backward motion flips them.
                    var objDirection = Mathf.Sign(physicsBody.velocity);
                    for(int i = 0; i < inputOpenIndices.Length; i++)
                    {
                        var inputObject = graphNode.openInputObjects[inputOpenIndices[i]];
                        // Sampled tangentDistance back from the input line's own end, where it
                        // joins this line; input0Tangent is indexed by position in
                        // inputOpenIndices.
                        var tangent = inputObject.GetTangent(inputObject.GetComponent<LineLength>().length - obj.tangentDistance) * objDirection;
                        input0Tangent.Add(tangent);
                    }

                    for(int i = 0; i < graphNode.openOutputObjects.Count; i++)
                    {
                        // Sampled tangentDistance from each output's start; output0Tangent is
                        // indexed like openOutputObjects, hence the lookups through
                        // outputOpenIndices below.
                        var tangent = graphNode.openOutputObjects[i].GetTangent(obj.tangentDistance) * objDirection;
                        output0Tangent.Add(tangent);
                    }

                    //input
                        Vector2 inputDir = lineInputState.startInputVelocity;

                        if (inputOpenIndices.Length >= 2)
                        {
                            // A stick shorter than 0.01, or fewer than two open inputs, leaves
                            // inputOption unchanged.
                            if (inputDir.magnitude > 0.01f)
                            {
                                var lerpBetweenAngles = GetLerpBetweenAngles(inputDir, input0Tangent[0], input0Tangent[1]);
                                // Picks whichever of the two real list indices the blend is closer
                                // to. For example, indices 0 and 2 with a blend of 0.6 give 2.
                                var lerpOption = lerpBetweenAngles < 0.5f ? inputOpenIndices[0] : inputOpenIndices[1];
                                transferState.inputSelectionState.inputOption = lerpOption;
                            }
                        }

                    //output
                        Vector2 outputDir = lineInputState.endInputVelocity;
                        if (outputOpenIndices.Length >= 2)
                        {
                            if (outputDir.magnitude > 0.01f)
                            {
                                var lerpBetweenAngles = GetLerpBetweenAngles(outputDir, output0Tangent[outputOpenIndices[0]], output0Tangent[outputOpenIndices[1]]);
                                var lerpOption = lerpBetweenAngles < 0.5f ? outputOpenIndices[0] : outputOpenIndices[1];
                                transferState.outputSelectionState.inputOption = lerpOption;
                            }
                            else
                            {
                                // An idle stick keeps the last choice but lifts a negative index
                                // to 0.
                                if(transferState.outputSelectionState.inputOption < 0)
                                    transferState.outputSelectionState.inputOption = 0; 
                            }
                        }
                        else
                        {
                            // With fewer than two open outputs the request falls back to index 0.
                            transferState.outputSelectionState.inputOption = 0;
                        }
            });
        }
    }
}
