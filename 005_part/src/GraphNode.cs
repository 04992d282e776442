/*
 * Keeps the derived connection lists of graph nodes current, in edit mode too. Only outputObjects
 * is set by hand. Each update rebuilds inputObjects by reversing every node's outputs and filters
 * both into open lists by ChannelOpenState. It then collects siblings: other lines that meet the
 * same neighbouring node through open connections. Each step is its own ForEach over all nodes,
 * because each reads what the previous step wrote on other nodes.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class GraphNode : AutoSystemData<GraphNode>
{
    /// <summary>
    /// Edges set by hand; null entries are removed at the start of each update.
    /// </summary>
    public List<GameObject> outputObjects = new List<GameObject>();

    /// <summary>
    /// Rebuilt every update from other nodes' outputObjects.
    /// </summary>
    internal List<GameObject> inputObjects = new List<GameObject>();
    internal List<GameObject> openOutputObjects = new List<GameObject>();
    internal List<GameObject> openInputObjects = new List<GameObject>();
    
    internal List<GameObject> openSiblingsAsInput = new List<GameObject>();
    internal List<GameObject> openSiblingsAsOutput = new List<GameObject>();

    [RunInEditMode]
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            // remove null references.
            ForEach((GraphNode obj) =>
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited; the ! test
                // also drops destroyed Unity objects.
                for (var i = obj.outputObjects.Count - 1; i >= 0; i--)
                {
                    if (!obj.outputObjects[i])
                        obj.outputObjects.RemoveAt(i);
                }
            });
            
            // apply inputs all objects should have.
            ForEach((GraphNode obj) => { obj.inputObjects.Clear(); });
            // A node is added to a target once for each time it lists that target, so duplicate
            // outputs become duplicate inputs.
            ForEach((GraphNode obj) =>
            {
                for (var i = 0; i < obj.outputObjects.Count; i++)
                {
                    var outputNode = obj.outputObjects[i].GetComponent<GraphNode>();
                    if (outputNode)
                        outputNode.inputObjects.Add(obj.gameObject);
                }
            });
            
            // apply child open state.
            ForEach((GraphNode obj) =>
            {
                // assume an object can be reachable from multiple nodes..
                obj.openOutputObjects.Clear();
                for (var i = 0; i < obj.outputObjects.Count; i++)
                {
                    var outputObj = obj.outputObjects[i];
                    
                    // Every output and input object is expected to carry ChannelOpenState; outputs
                    // count when their input side is open, inputs when their output side is open.
                    if (outputObj.GetComponent<ChannelOpenState>().isInputOpen)
                        obj.openOutputObjects.Add(outputObj);
                }

                // assume an object can be reachable from multiple nodes..
                obj.openInputObjects.Clear();
                for (var i = 0; i < obj.inputObjects.Count; i++)
                {
                    var inputObj = obj.inputObjects[i];
                    
                    if (inputObj.GetComponent<ChannelOpenState>().isOutputOpen)
                        obj.openInputObjects.Add(inputObj);
                }
            });

            // set opposite inputs depending on open state.
            ForEach((GraphNode obj) =>
            {
                // For A feeding B, this gets B's other open inputs: if A and C both feed B, A gets
                // C and C gets A.
                obj.openSiblingsAsInput.Clear();
                // includes other nodes' input.
                for (var i = obj.openOutputObjects.Count - 1; i >= 0; i--)
                {
                    // Open outputs without a GraphNode have no open inputs and are skipped.
                    var outputNode = obj.openOutputObjects[i].GetComponent<GraphNode>();
                    if (!outputNode)
                        continue;

                    for (var j = 0; j < outputNode.openInputObjects.Count; j++)
                    {
                        // check if open input isn't same as self.
                        if (outputNode.openInputObjects[j] != obj.gameObject)
                        {
                            obj.openSiblingsAsInput.Add(outputNode.openInputObjects[j]);
                        }
                    }
                }
                
                // For B feeding A, this gets B's other open outputs.
                obj.openSiblingsAsOutput.Clear();
                // includes other node's output.
                for (var i = obj.openInputObjects.Count - 1; i >= 0; i--)
                {
                    // No GraphNode check here: inputObjects entries are only ever added from
                    // objects that have a GraphNode.
                    var inputNode = obj.openInputObjects[i].GetComponent<GraphNode>();

                    for (var j = 0; j < inputNode.openOutputObjects.Count; j++)
                    {
                        // check if open output isn't same as self.
                        if (inputNode.openOutputObjects[j] != obj.gameObject)
                        {
                            obj.openSiblingsAsOutput.Add(inputNode.openOutputObjects[j]);
                        }
                    }
                }
            });
        }
    }
}
