/*
 * Chooses, for each graph node, which open incoming line and which open outgoing line are used,
 * and stores their indices in GraphSwitcher. A held choice is kept while it is still valid and the
 * matching drag velocity stays small. Otherwise the open line whose end direction best matches
 * that velocity wins. It reads the open lists that GraphNode.Sys rebuilds.
 */
using Unity.Mathematics;
using UnityEngine;

public class GraphFluidSwitcher : AutoSystemData<GraphFluidSwitcher>
{
    public class Sys : SimpleSystem<GraphFluidSwitcher>
    {
        protected override void OnUpdateInstance(GraphFluidSwitcher obj)
        {
            var node = obj.GetComponent<GraphNode>();
            var switcher = obj.GetComponent<GraphSwitcher>();
            var lineInputState = obj.GetComponent<LineInputState>();
            
            // pick input (also pick output as direction of input!)
            if (node.openInputObjects.Count == 0)
            {
                // -1 marks no input.
                switcher.nextInput = -1;
            }
            else if (switcher.nextInput < 0 || switcher.nextInput >= node.openInputObjects.Count
                     || !node.openInputObjects[switcher.nextInput].GetComponent<ChannelOpenState>().isOutputOpen || lineInputState.startInputVelocity.magnitude > 0.1f)
            {
                var bestDot = float.MinValue;
                // A zero velocity normalizes to zero, making every dot 0, so the first open line
                // with two points wins.
                var velocity = (float2)lineInputState.startInputVelocity.normalized;
                
                for (var i = 0; i < node.openInputObjects.Count; i++)
                {
                    var lineObject = node.openInputObjects[i];
                    var linePositions = lineObject.GetComponent<LinePositions>();

                    // Lines with fewer than two points have no direction and are skipped; if none
                    // qualifies, nextInput keeps its previous value.
                    if (linePositions.positions.Length < 2)
                        continue;

                    var isOpen = lineObject.GetComponent<ChannelOpenState>().isOutputOpen;
                    
                    if (isOpen)
                    {
                        // Points from the line's last point to the one before it; positions
                        // (0,0),(3,0) give (-3,0).
                        var arrowDir = linePositions.positions[linePositions.positions.Length - 2] - linePositions.positions[linePositions.positions.Length - 1];
                        // Only x and y are used, and the dot of two unit vectors runs from -1 to
                        // 1, higher meaning closer directions.
                        var dot = math.dot(velocity, math.normalize(new float2(arrowDir.x, arrowDir.y)));
                        
                        if (dot > bestDot)
                        {
                            bestDot = dot;
                            switcher.nextInput = i;
                        }
                    }
                }
            }

            // pick output
            if (node.openOutputObjects.Count == 0)
            {
                // -1 marks no output.
                switcher.nextOutput = -1;
                return;
            }
            else if (switcher.nextOutput < 0 || switcher.nextOutput >= node.openOutputObjects.Count
                     || !node.openOutputObjects[switcher.nextOutput].GetComponent<ChannelOpenState>().isInputOpen || lineInputState.endInputVelocity.magnitude > 0.1f)
            {
                var bestDot = float.MinValue;
                var velocity = (float2)lineInputState.endInputVelocity.normalized;
                
                for (var i = 0; i < node.openOutputObjects.Count; i++)
                {
                    var lineObject = node.openOutputObjects[i];
                    var linePositions = lineObject.GetComponent<LinePositions>();

                    if (linePositions.positions.Length < 2)
                        continue;

                    var isOpen = lineObject.GetComponent<ChannelOpenState>().isInputOpen;
                    
                    if (isOpen)
                    {
                        // Uses the first segment, from the first point to the second, where the
                        // input side uses the last segment.
                        var arrowDir = linePositions.positions[1] - linePositions.positions[0];
                        var dot = math.dot(velocity, math.normalize(new float2(arrowDir.x, arrowDir.y)));
                        
                        if (dot > bestDot)
                        {
                            bestDot = dot;
                            switcher.nextOutput = i;
                        }
                    }
                }
            }
        }
    }
}
