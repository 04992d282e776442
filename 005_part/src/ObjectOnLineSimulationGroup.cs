/*
 * Each update rebuilds, for every line, the list of objects touching it. This includes objects on
 * neighbouring lines reached through open graph connections, with an offset that puts their
 * position into this line's coordinates. It then gives each entry a weight that fades near the
 * line's ends, normalizes that weight across all lines holding the same object, and sorts each
 * list by position. The passes are separate because each depends on the previous one having
 * finished for every line.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Assertions;

public class ObjectOnLineSimulationGroup : AutoSystemData<ObjectOnLineSimulationGroup>
{
    internal List<Item> touchingObjects = new List<Item>(32);

    [System.Serializable]
    public struct Item
    {
        /// <summary>
        /// One object as seen from one line.
        /// </summary>
        public GameObject gameObject;
        /// <summary>
        /// Added to the object's PhysicsBody1D position to express it in this line's coordinates.
        /// </summary>
        public float offset;
        public float position;
        /// <summary>
        /// This line's share of the object, where the shares over all lines holding the object add
        /// up to 1 when any weight is nonzero.
        /// </summary>
        public float influence;
        /// <summary>
        /// A weight that is 1 inside the line and falls to 0 over 5 units past either end.
        /// </summary>
        public float influenceOnLine;
    }

    public class UpdateSimulationGroupsSys : UpdateSystem
    {
        static readonly Comparer<Item> comparer =
            Comparer.Create<Item>((o1, o2) => o1.position.CompareTo(o2.position));

        public override void OnUpdate()
        {
            // Every list is cleared before any object is added, since objects also add themselves
            // to their neighbours' lists.
            UpdateSystem.ForEach((ObjectOnLineSimulationGroup obj) => { obj.touchingObjects.Clear(); });
            UpdateSystem.ForEach((ObjectOnLine obj) =>
            {
                if (!obj.lineObject)
                {
                    return;
                }
                var lineSimulationGroup = obj.lineObject.GetComponent<ObjectOnLineSimulationGroup>();
                if (!lineSimulationGroup)
                {
                    return;
                }

                var objectList = lineSimulationGroup.touchingObjects;
                // On its own line the object needs no offset.
                objectList.Add(new Item
                {
                    gameObject = obj.gameObject,
                    offset = 0
                });

                var graphNode = obj.lineObject.GetComponent<GraphNode>();
                if (graphNode)
                {
                    // A line with a GraphNode must also carry LineLength.
                    var lineLength = obj.lineObject.GetComponent<LineLength>().length;
                    for (int i = 0; i < graphNode.openOutputObjects.Count; ++i)
                    {
                        // Example: this line is 10 long and the object is at 12, so on the next
                        // line it sits at 12 - 10 = 2.
                        var offset = -lineLength;

                        var nextLineGroup =
                            graphNode.openOutputObjects[i].GetComponent<ObjectOnLineSimulationGroup>();
                        var childList = nextLineGroup.touchingObjects;
                        childList.Add(new Item
                        {
                            gameObject = obj.gameObject,
                            offset = offset
                        });
                    }

                    for (int i = 0; i < graphNode.openInputObjects.Count; ++i)
                    {
                        // Example: the previous line is 8 long and the object is at -1 here, so on
                        // that line it sits at -1 + 8 = 7, one unit before its end.
                        var length = graphNode.openInputObjects[i].GetComponent<LineLength>().length;

                        var prevLineGroup =
                            graphNode.openInputObjects[i].GetComponent<ObjectOnLineSimulationGroup>();
                        var childList = prevLineGroup.touchingObjects;
                        childList.Add(new Item
                        {
                            gameObject = obj.gameObject,
                            offset = length
                        });
                    }
                }
            });

            // Totals are reset before any line adds to them, because each object's total collects
            // values from several lines.
            UpdateSystem.ForEach((ObjectOnLine obj) => { obj.totalOverlap = 0.0f; });

            UpdateSystem.ForEach((ObjectOnLineSimulationGroup obj, LineLength lineLength) =>
            {
                int min = 0;
                // The fade runs over 5 units beyond each end: full weight inside 0..length and
                // none at -5 or at length+5.
                float inMin = -5;
                float inMax = lineLength.length;
                float outMax = inMax + 5;
                for (int i = 0; i < obj.touchingObjects.Count; i++)
                {
                    var item = obj.touchingObjects[i];
                    item.position = item.gameObject.GetComponent<PhysicsBody1D>().position + item.offset;
                    // Example with length 10 and position 12: unlerp(15, 10, 12) = 0.6, and the
                    // min side gives 3.4, which saturates to 1, so the weight is 0.6.
                    var maxInfluence = math.saturate(math.unlerp(outMax, inMax, item.position));
                    var minInfluence = math.saturate(math.unlerp(inMin, min, item.position));
                    item.influenceOnLine = math.min(maxInfluence, minInfluence);
                    item.gameObject.GetComponent<ObjectOnLine>().totalOverlap += item.influenceOnLine;
                    // Item is a struct, so the changed copy has to be written back to the list.
                    obj.touchingObjects[i] = item;
                }
            });

            UpdateSystem.ForEach((ObjectOnLineSimulationGroup obj, LineLength lineLength) =>
            {
                for (int i = 0; i < obj.touchingObjects.Count; i++)
                {
                    var item = obj.touchingObjects[i];
                    var totalOverlap = item.gameObject.GetComponent<ObjectOnLine>().totalOverlap;
                    // Example: weights of 0.6 here and 1 on the next line give a total of 1.6, so
                    // the shares are 0.375 and 0.625. An object outside every window has a total
                    // of 0 and gets 1.
                    item.influence = totalOverlap > 0 ? item.influenceOnLine / totalOverlap : 1.0f;
                    obj.touchingObjects[i] = item;
                }
            });
            // The sort happens after the influence passes, so the list order matches this update's
            // positions.
            UpdateSystem.ForEach((ObjectOnLineSimulationGroup obj) => { obj.touchingObjects.Sort(comparer); });
        }
    }
}
