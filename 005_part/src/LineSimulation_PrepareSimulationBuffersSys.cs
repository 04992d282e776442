/*
 * Fills each simulation group's buffer from its lines' source buffers before the step job runs. A
 * group with only object1 copies that line's cells. A group with two objects gets line1's cells
 * followed by line2's, so the step job sees one continuous line. The jobs for different groups
 * have no dependency on each other and are combined into one returned handle.
 */
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Mathematics;

public class LineSimulation_PrepareSimulationBuffersSys : JobUpdateSystemBase<LineSimulation>
{
    protected override JobHandle OnUpdateInstance(LineSimulation lineSim)
    {
        var dependsOn = new JobHandle();
        using (var jobs = new NativeList<JobHandle>(Allocator.Temp))
        {
            for (int groupIndex = 0; groupIndex < lineSim.simulationGroups.Count; groupIndex++)
            {
                LineSimulation.Group line1Group = lineSim.simulationGroups[groupIndex];
                LineSimulation.Group group = lineSim.simulationGroups[groupIndex];

                // A null object2 marks a group that holds a single line.
                if (line1Group.object2 == null)
                {
                    var line1Item = line1Group.object1.GetComponent<LineSimulationItem>();

                    jobs.Add(new CopyJob<float2>()
                    {
                        source = (NativeArray<float2>)line1Item.sourceBuffer,
                        target = group.simulationBuffer
                    }.Schedule(dependsOn));
                }
                else
                {
                    var line1Item = line1Group.object1.GetComponent<LineSimulationItem>();
                    var line2Item = line1Group.object2.GetComponent<LineSimulationItem>();


                    jobs.Add(new LineSimulation_ReadFromLinesJob()
                    {
                        line1 = line1Item.sourceBuffer,
                        line2 = line2Item.sourceBuffer,
                        lineCombined = group.simulationBuffer,
                    }.Schedule(dependsOn));
                }
            }
            dependsOn = JobHandle.CombineDependencies(jobs);
        }
        return dependsOn;
    }

    public struct LineSimulation_ReadFromLinesJob : IJob
    {
        /// <summary>
        /// The ReadOnly marks let the job system allow other jobs to read these arrays at the same
        /// time.
        /// </summary>
        [ReadOnly]
        public NativeArray<float2> line1;
        [ReadOnly]
        public NativeArray<float2> line2;

        public NativeArray<float2> lineCombined;

        public void Execute()
        {
            // simulationBuffer must hold at least line1.Length + line2.Length entries; for
            // example, 10 and 6 cells fill indices 0-9 and 10-15.
            lineCombined.Slice(0, line1.Length).CopyFrom(line1);
            lineCombined.Slice(line1.Length, line2.Length).CopyFrom(line2);
        }
    }
}
