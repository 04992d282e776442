/*
 * Turns targetObjects on while the object is inside its line's bounds and off when it is outside.
 * When the object has passed an end that continues into open connected lines (outputs past max,
 * inputs past min), the objects are left as they are.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectOnLineDisableWhenOutOfBounds : AutoSystemData<ObjectOnLineDisableWhenOutOfBounds>
{
    public List<GameObject> targetObjects;
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach((ObjectOnLine objOnLine, ObjectOnLineDisableWhenOutOfBounds obj, Bounds1DState boundsState) =>
            {
                var graphNode = objOnLine.lineObject.GetComponent<GraphNode>();
                // Past the max end, open outputs mean the object continues onto another line, so
                // it is not hidden.
                if (boundsState.state == Bounds1DState.State.OutMax && graphNode.openOutputObjects.Count > 0)
                {
                    return;
                }
                if (boundsState.state == Bounds1DState.State.OutMin && graphNode.openInputObjects.Count > 0)
                {
                    return;
                }

                var active = boundsState.state == Bounds1DState.State.In;
                // SetActive is called only for objects whose state actually changes.
                for (int i = 0; i < obj.targetObjects.Count; i++)
                {
                    if (obj.targetObjects[i].activeSelf != active)
                    {
                        obj.targetObjects[i].SetActive(active);
                    }
                }
            });
        }
    }
}
