/*
 * Instead of destroying leaving objects, moves each one back to the start of its line chain, keeps
 * how far it overshot the end, and counts it in an optional IntValue.
 */
using UnityEngine;

public class LeavingLineObjectsWrap : AutoSystemData<LeavingLineObjectsWrap>
{
    public float startOffset = -10;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<LeavingLineObjectsWrap>(obj =>
            {
                var groupObject = LeavingLineObjectsReferenceUtils.GetLeavingLineListObject(obj.gameObject);

                var leavingLineTracker = groupObject.GetComponent<LeavingLineObjects>();

                var incrementOnExit = obj.GetComponent<IntValue>();
                
                // Exit
                for (int i = 0; i < leavingLineTracker.leavingObjects.Count; i++)
                {
                    var go = leavingLineTracker.leavingObjects[i];
                    var onLine = go.GetComponent<ObjectOnLine>();
                    var body = go.GetComponent<PhysicsBody1D>();
                    // This is the overshoot past the line end: length 50 and position 52 give 2,
                    // so with startOffset -10 the body restarts at -8.
                    var positionOffset = body.position  - onLine.lineObject.GetComponent<LineLength>().length;

                    var nextNode = GetGraphStartPointRecursive(onLine.lineObject); // Assumes linear sequence

                    onLine.lineObject = nextNode;
                    body.position = obj.startOffset + positionOffset;
                    // Clearing this flag marks the recorded lastPosition as stale after the jump.
                    // The integrator sets it back to true when it records the next position.
                    body.lastPositionWasSet = false;
                    
                    go.GetComponent<Position1D>().position = body.position;

                    if (incrementOnExit)
                    {
                        incrementOnExit.value++;
                    }
                }
            });
        }

        /// <summary>
        /// Follows the first input of each node until it reaches one with no inputs, and returns
        /// that node.
        /// </summary>
        private static GameObject GetGraphStartPointRecursive(GameObject obj)
        {
            var graphNode = obj.GetComponent<GraphNode>();

            if (graphNode.inputObjects.Count == 0)
                return obj;
            
            return GetGraphStartPointRecursive(graphNode.inputObjects[0]);
        }
    }
}
