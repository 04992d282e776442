/*
 * Sets offset to the summed length of the lines upstream, following each line's first open input
 * while that line has an enabled BezierCurve3DConnectEndpoints. It stops at a line without inputs,
 * on returning to the start line, or after 1000 steps.
 */
using UnityEngine;

public class LineStartOffsetFromGraphNodesSys : SimpleSystem<LineStartOffset>
{
    protected override void OnUpdateInstance(LineStartOffset obj)
    {
        GraphNode other = obj.GetComponent<GraphNode>();
        int loopCount = 0;

        float endDistance = 0;
        while(other != null)
        {
            if(other == null || other.openInputObjects.Count == 0)
                break;
            
            var nextOtherObject = other.openInputObjects[0];
            if(nextOtherObject == obj.gameObject)
                break;

            other = nextOtherObject.GetComponent<GraphNode>();

            var connectEndPoints = nextOtherObject.GetComponent<BezierCurve3DConnectEndpoints>();
            if(!connectEndPoints || !connectEndPoints.enabled)
                break;

            endDistance += other.GetComponent<LineLength>().length;

            loopCount++;
            if(loopCount > 1000)
            {
                Debug.LogWarning("graph loop");
                break;
            }
        }

        obj.offset = endDistance;
    }
}
