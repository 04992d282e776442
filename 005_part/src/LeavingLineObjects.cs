/*
 * Each update rebuilds leavingObjects with the children of groupObject that have run more than
 * padding past the far end of a line with no open outputs. The list is only gathered here.
 * LeavingLineObjectsDestroy and LeavingLineObjectsWrap read it and act on whatever set was last
 * gathered.
 */
using UnityEngine;

public class LeavingLineObjects : AutoSystemData<LeavingLineObjects>
{
    public GameObject groupObject;
    public float padding = 1f;
    
    internal FastList<GameObject> leavingObjects = new FastList<GameObject>(16);
    
    public class Sys : SimpleSystem<LeavingLineObjects>
    {
        protected override void OnUpdateInstance(LeavingLineObjects obj)
        {
            var groupTransform = obj.groupObject.transform;
            obj.leavingObjects.ClearWithoutCleanup();

            for (int i = groupTransform.childCount - 1; i >= 0; i--)
            {
                var child = groupTransform.GetChild(i).gameObject;
                
                bool isLeaving = false;

                var onLine = child.GetComponent<ObjectOnLine>();

                // True when the line has no open outputs; only such lines can
                // lose objects off their end.
                var hasNoOpenOutput = onLine.lineObject.GetComponent<GraphNode>().openOutputObjects.Count == 0;

                if (hasNoOpenOutput)
                {
                    var extents = onLine.lineObject.GetComponent<World1DExtents>();

                    var pos = child.GetComponent<Position1D>();
                    // With range max 20 and padding 1, position 21.5 is leaving, while 21 is not.
                    isLeaving = pos.position > extents.range.max + obj.padding;
                }

                if (isLeaving)
                {
                    obj.leavingObjects.Add(child);
                }
            }
        }
    }
}
