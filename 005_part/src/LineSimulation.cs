/*
 * Simulates fluid across line junctions by pairing each line with each of its outputs into a group
 * that owns one combined buffer. The systems collect the child Fluid1D lines and rebuild the
 * groups and their buffers. They also blend the buffers of sibling groups that share a line, copy
 * each line's slice of its group buffers back into its own targetBuffer, and dispose the group
 * buffers. The jobs index a group buffer as the upstream line's cells first and the downstream
 * line's cells after them.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class LineSimulation : AutoSystemData<LineSimulation>
{
    /// <summary>
    /// One junction: object1 is the upstream line and object2 one of its outputs, or unset for a
    /// line with no outputs.
    /// </summary>
    [System.Serializable]
    public struct Group
    {
        public GameObject object1;
        public GameObject object2;

        public NativeArray<float2> simulationBuffer;
        public float simulationLength;

    }
    internal List<GameObject> lineObjects = new List<GameObject>();
    internal List<Group> simulationGroups = new List<Group>();

    /// <summary>
    /// Distance over which sibling branches fade from fully averaged to untouched in
    /// LineSimulation_MixSiblingsJob, in simulationLength units.
    /// </summary>
    internal float fadeLength = 10;

    
}

public class LineSimulation_FindLinesSys : SimpleSystem<LineSimulation>
{
    static List<Fluid1D> lines = new List<Fluid1D>();
    protected override void OnUpdateInstance(LineSimulation obj)
    {
        // GetComponentsInChildren also finds a Fluid1D on this object itself; lineObjects is
        // rebuilt from what it returns.
        obj.transform.GetComponentsInChildren(lines);

        obj.lineObjects.Clear();
        
        for(int i = 0; i < lines.Count; i++)
        {
            obj.lineObjects.Add(lines[i].gameObject);
        }
    }
}

public class LineSimulation_CreateSimulationGroupsSystem : SimpleSystem<LineSimulation>
{
    protected override void OnUpdateInstance(LineSimulation obj)
    {
        // Resets every line's group indices before rebuilding; -1 marks a line with no single
        // group.
        for(int i = 0; i < obj.lineObjects.Count; i++)
        {
            var lineObj = obj.lineObjects[i].GetComponent<LineSimulationItem>();
            lineObj.simulationGroupsAsInput.Clear();
            lineObj.simulationGroupsAsOutput.Clear();
            lineObj.simulationGroupAsSingle = -1;
        }

        // Clearing drops the references to the previous buffers; LineSimulation_CleanupSys
        // disposes buffers by walking this list.
        obj.simulationGroups.Clear();

        for(int i = 0; i < obj.lineObjects.Count; i++)
        {
            var lineObject = obj.lineObjects[i];
            var lineComp = lineObject.GetComponent<LineSimulationItem>();
            var graphNode = lineObject.GetComponent<GraphNode>();

            // One group per open output. For example, A feeding B and C gives groups 0 (A,B) and 1
            // (A,C), with A.simulationGroupsAsInput [0,1], B.simulationGroupsAsOutput [0] and
            // C.simulationGroupsAsOutput [1].
            for(int outputIndex = 0; outputIndex < graphNode.openOutputObjects.Count; outputIndex++)
            {
                var output = graphNode.openOutputObjects[outputIndex];
                var outputComp = output.GetComponent<LineSimulationItem>();

                // Buffer length is the sum of both lines' cell counts, zero-filled, e.g. 40 + 60
                // gives 100.
                var simGroup = new LineSimulation.Group()
                {
                    object1 = lineObject,
                    object2 = output,
                    simulationLength = lineComp.simulationLength + outputComp.simulationLength,
                    simulationBuffer = new NativeArray<float2>(lineComp.targetBuffer.Length + outputComp.targetBuffer.Length, Allocator.Persistent, NativeArrayOptions.ClearMemory)
                };

                var groupIndex = obj.simulationGroups.Count;

                lineComp.simulationGroupsAsInput.Add(groupIndex);
                outputComp.simulationGroupsAsOutput.Add(groupIndex);
                
                obj.simulationGroups.Add(simGroup);
            }

            // A line with no outputs gets its own group even if it is the downstream part of
            // others; that group is read only when the line has no other group.
            if(graphNode.openOutputObjects.Count == 0)
            {
                var simGroup = new LineSimulation.Group()
                {
                    object1 = lineObject,
                    simulationLength = lineComp.simulationLength,
                    simulationBuffer = new NativeArray<float2>(lineComp.targetBuffer.Length, Allocator.Persistent, NativeArrayOptions.ClearMemory)
                };

                var groupIndex = obj.simulationGroups.Count;
                lineComp.simulationGroupAsSingle = groupIndex;

                obj.simulationGroups.Add(simGroup);
            }
        }
    }
}

public class LineSimulation_ApplySimulationsSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        JobForEach((Fluid1DLineSimulation obj, LineSimulation lineSim) =>
        {
            // The default handle gives the write jobs no dependency on each other; all are
            // combined into the returned handle.
            var jobHandle = new JobHandle();

            using var handles = new NativeList<JobHandle>(Allocator.Temp);

            for(int i = 0; i < lineSim.lineObjects.Count; i++)
            {
                var lineObj = lineSim.lineObjects[i].GetComponent<LineSimulationItem>();

                // A line that is downstream in one group and upstream in another takes a blend of
                // both; with several groups on a side, only the first is read.
                if(lineObj.simulationGroupsAsInput.Count > 0 && lineObj.simulationGroupsAsOutput.Count > 0)
                {
                    var simAsInput = lineSim.simulationGroups[lineObj.simulationGroupsAsInput[0]];
                    var simAsOutput = lineSim.simulationGroups[lineObj.simulationGroupsAsOutput[0]];

                    var job = new LineSimulation_WriteMixedJob()
                    {
                        fluidBuffer = lineObj.targetBuffer,
                        fluidAsInputSimulationBuffer = simAsInput.simulationBuffer,
                        fluidAsOutputSimulationBuffer = simAsOutput.simulationBuffer,
                    };

                    var writeHandle = job.Schedule(jobHandle);

                    handles.Add(writeHandle);
                }
                else if(lineObj.simulationGroupsAsInput.Count > 0)
                {
                    var job = new LineSimulation_WriteInputJob()
                    {
                        fluidBuffer = lineObj.targetBuffer,
                        simulatedBuffer = lineSim.simulationGroups[lineObj.simulationGroupsAsInput[0]].simulationBuffer,
                    };

                    var writeHandle = job.Schedule(jobHandle);

                    handles.Add(writeHandle);
                }
                else if(lineObj.simulationGroupsAsOutput.Count > 0)
                {
                    var job = new LineSimulation_WriteOutputJob()
                    {
                        fluidBuffer = lineObj.targetBuffer,
                        simulatedBuffer = lineSim.simulationGroups[lineObj.simulationGroupsAsOutput[0]].simulationBuffer,
                    };

                    var writeHandle = job.Schedule(jobHandle);

                    handles.Add(writeHandle);
                }
                else
                {
                    // A line with no pair group copies its single buffer, which has exactly its
                    // own length.
                    var job = new CopyJob<float2>()
                    {
                        source = lineSim.simulationGroups[lineObj.simulationGroupAsSingle].simulationBuffer,
                        target = lineObj.targetBuffer
                    };

                    var writeHandle = job.Schedule(jobHandle);

                    handles.Add(writeHandle);
                }
            }

            jobHandle = JobHandle.CombineDependencies(handles);

            return jobHandle;
        });
    }

    /// <summary>
    /// Copies the head of the group buffer, holding the line as the upstream part.
    /// </summary>
    struct LineSimulation_WriteInputJob : IJob
    {
        public NativeArray<float2> fluidBuffer;
        [ReadOnly]
        public NativeSlice<float2> simulatedBuffer;
        public void Execute()
        {
            var simBuffer = simulatedBuffer.Slice(0, fluidBuffer.Length);
            for(int i = 0; i < simBuffer.Length; i++)
            {
                fluidBuffer[i] = simBuffer[i];
            }
        }
    }   

    struct LineSimulation_WriteMixedJob : IJob
    {
        public NativeArray<float2> fluidBuffer;
        [ReadOnly]
        public NativeSlice<float2> fluidAsInputSimulationBuffer;
        [ReadOnly]
        public NativeSlice<float2> fluidAsOutputSimulationBuffer;
        public void Execute()
        {
            var length = fluidBuffer.Length;
            var simBufferAsInput = fluidAsInputSimulationBuffer.Slice(0, length);
            // The line as downstream part sits at the tail of the other group's buffer.
            var simBufferAsOutput = fluidAsOutputSimulationBuffer.Slice(fluidAsOutputSimulationBuffer.Length - length, length);
            for(int i = 0; i < length; i++)
            {
                // Weight runs from 0 at the line's first cell to 1 at its last. With 5 cells, cell
                // 0 comes wholly from the group where the line is downstream, cell 2 half from
                // each, and cell 4 wholly from the group where it is upstream.
                var lerp = math.unlerp(0, length - 1, i);
                fluidBuffer[i] = math.lerp(simBufferAsOutput[i], simBufferAsInput[i], lerp);
            }
        }
    }   

    struct LineSimulation_WriteOutputJob : IJob
    {
        public NativeArray<float2> fluidBuffer;
        [ReadOnly]
        public NativeSlice<float2> simulatedBuffer;
        public void Execute()
        {
            // Copies the tail of the group buffer, where the downstream line's cells lie.
            var simBuffer = simulatedBuffer.Slice(simulatedBuffer.Length - fluidBuffer.Length, fluidBuffer.Length);
            for(int i = 0; i < simBuffer.Length; i++)
            {
                fluidBuffer[i] = simBuffer[i];
            }
        }
    }
}

/// <summary>
/// Makes sibling groups sharing a line agree on that line's cells and fade into their differing
/// branches.
/// </summary>
public class LineSimulation_MixSiblingsSystem : JobUpdateSystemBase<LineSimulation>
{
    public enum SimulationMixMode
    {
        Input, Output
    }

    protected override JobHandle OnUpdateInstance(LineSimulation lineSim)
    {
        var jobHandle = new JobHandle();

        using var handles = new NativeList<JobHandle>(Allocator.Temp);
        
        // Seeds the list with the default handle so it is never empty.
        handles.Add(jobHandle);

        for(int i = 0; i < lineSim.lineObjects.Count; i++)
        {
            var lineObj = lineSim.lineObjects[i].GetComponent<LineSimulationItem>();

            // Only the first two siblings are mixed. The jobs write into shared group buffers, so
            // the output pass below waits for these jobs before writing the same buffers.
            if(lineObj.simulationGroupsAsInput.Count >= 2)
            {
                var job = new LineSimulation_MixSiblingsJob()
                {
                    simulationCellCount = lineObj.targetBuffer.Length,
                    thisSimulatedBuffer = lineSim.simulationGroups[lineObj.simulationGroupsAsInput[0]].simulationBuffer,
                    otherSimulatedBuffer = lineSim.simulationGroups[lineObj.simulationGroupsAsInput[1]].simulationBuffer,
                    simulationLength = lineObj.simulationLength,
                    fadeLength = lineSim.fadeLength,
                    mode = SimulationMixMode.Input

                };

                var writeHandle = job.Schedule(jobHandle);
                
                handles.Add(writeHandle);
            }
        }

        jobHandle = JobHandle.CombineDependencies(handles);

        for(int i = 0; i < lineSim.lineObjects.Count; i++)
        {
            var lineObj = lineSim.lineObjects[i].GetComponent<LineSimulationItem>();

            // Output pass for lines fed by two or more branches, scheduled on the combined
            // input-pass handle.
            if(lineObj.simulationGroupsAsOutput.Count >= 2)
            {
                var job = new LineSimulation_MixSiblingsJob()
                {
                    simulationCellCount = lineObj.targetBuffer.Length,
                    thisSimulatedBuffer = lineSim.simulationGroups[lineObj.simulationGroupsAsOutput[0]].simulationBuffer,
                    otherSimulatedBuffer = lineSim.simulationGroups[lineObj.simulationGroupsAsOutput[1]].simulationBuffer,
                    simulationLength = lineObj.simulationLength,
                    fadeLength = lineSim.fadeLength,
                    mode = SimulationMixMode.Output

                };

                var writeHandle = job.Schedule(jobHandle);
                
                handles.Add(writeHandle);
            }
        }

        jobHandle = JobHandle.CombineDependencies(handles);

        return jobHandle;
    }

    struct LineSimulation_MixSiblingsJob : IJob
    {
        public int simulationCellCount;
        public NativeSlice<float2> thisSimulatedBuffer;
        public NativeSlice<float2> otherSimulatedBuffer;
        public float simulationLength;
        public float fadeLength;
        public SimulationMixMode mode;
        
        public void Execute()
        {
            // Input mode walks both buffers from the head, where the shared upstream line lies;
            // Output mode walks from the tail, where the shared downstream line lies.
            var simCount = math.min(thisSimulatedBuffer.Length, otherSimulatedBuffer.Length);
            // Fade width in cells, at least 1, e.g. fadeLength 10, simulationLength 40 and 80
            // cells give 20.
            var fadeCount = (int)(fadeLength / simulationLength * simulationCellCount);
            fadeCount = math.max(fadeCount, 1);

            float simStart = simulationCellCount;
            float simEnd = simulationCellCount + fadeCount;

            bool isOutput = mode == SimulationMixMode.Output;

            for(int i = 0; i < simCount; i++)
            {
                var thisIndex = isOutput ? (thisSimulatedBuffer.Length - 1 - i) : i;
                var otherIndex = isOutput ? (otherSimulatedBuffer.Length - 1 - i) : i;
                var thisCell = thisSimulatedBuffer[thisIndex];
                var otherCell = otherSimulatedBuffer[otherIndex];
                
                var mixedSim = math.lerp(thisCell, otherCell, .5f);

                // Weight is 1 for the shared line's own cells, falls over fadeCount cells and is 0
                // beyond; with 80 and 20, cell 90 gets 0.5, which smoothstep keeps at 0.5.
                var lerp = math.saturate(math.unlerp(simEnd, simStart, i));
                lerp = math.smoothstep(0, 1, lerp);

                // At full weight both buffers receive the same average, so the siblings agree on
                // the shared line.
                thisSimulatedBuffer[thisIndex] = math.lerp(thisCell, mixedSim, lerp);
                otherSimulatedBuffer[otherIndex] = math.lerp(otherCell, mixedSim, lerp);
            }
        }
    }
}

public class LineSimulation_CleanupSys : JobUpdateSystemBase<LineSimulation>
{
    protected override JobHandle OnUpdateInstance(LineSimulation lineSim)
    {
        var jobHandle = new JobHandle();

        using var handles = new NativeList<JobHandle>(Allocator.Temp);

        for(int i = 0; i < lineSim.simulationGroups.Count; i++)
        {
            // One dispose job per group buffer, with no dependencies between the jobs, combined
            // into the returned handle.
            var job = new DeallocateJob<NativeArray<float2>>()
            {
                disposable = lineSim.simulationGroups[i].simulationBuffer
            };

            handles.Add(job.Schedule(jobHandle));
        }

        jobHandle = JobHandle.CombineDependencies(handles);

        return jobHandle;
    }
}
