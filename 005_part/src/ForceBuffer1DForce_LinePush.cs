/*
 * Pushes bodies away from the ends of the line they ride on. For each group it reads, per body,
 * the line's length and its counts of open input and open output objects into temporary arrays. It
 * then schedules a start job and an end job over ForceBuffer1D's position and acceleration lists.
 * A line end with open connections gets no push, so bodies can pass through there. A closed end
 * acts as a soft wall whose strength ramps up over the fade distance.
 */
using System;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class ForceBuffer1DForce_LinePush : AutoSystemData<ForceBuffer1DForce_LinePush>
{
    /// <summary>
    /// Per-end settings: force is the peak added acceleration, offset moves where the peak begins,
    /// and fade is the distance over which the push falls to zero.
    /// </summary>
    [Serializable]
    public struct PushForceSettings
    {
        public float fade;
        public float force;
        public float offset;
    }
    
    public PushForceSettings startSettings = new PushForceSettings()
    {
        force = 10,
        fade = 10,
    };

    public PushForceSettings endSettings = new PushForceSettings()
    {
        force = 10,
        fade = 10,
    };

    public class Sys : UpdateSystem
    {
        struct StartJob : IJobParallelFor
        {
            [ReadOnly]
            public NativeArray<float> positions;
            public NativeArray<float> accelerations;

            public PushForceSettings startSettings;
            
            public NativeArray<int> inputNodeCounts;
            
            public void Execute(int index)
            {
                // A line with any open input objects lets bodies through at its start, so no push
                // is applied.
                if (inputNodeCounts[index] > 0)
                    return;
                
                var forceStart = startSettings.offset;

                // unlerp maps offset+fade to 0 and offset to 1. With offset 0 and fade 10,
                // position 5 gives 0.5, while position 12 gives a negative value and -3 gives 1.3;
                // saturate clamps both into 0..1.
                var force = math.unlerp(forceStart + startSettings.fade, forceStart, positions[index]);

                force = math.saturate(force);
                 
                accelerations[index] += force * startSettings.force;
            }
        }
        
        /// <summary>
        /// Mirror of the start push near line length + offset; positive force pushes backward.
        /// </summary>
        struct EndJob : IJobParallelFor
        {
            [ReadOnly]
            public NativeArray<float> positions;
            public NativeArray<float> accelerations;

            public NativeArray<float> lineLengths;
            
            public PushForceSettings endSettings;

            public NativeArray<int> outputNodeCounts;
            
            public void Execute(int index)
            {
                if (outputNodeCounts[index] > 0)
                    return;
                
                var forceStart = lineLengths[index] + endSettings.offset;

                // With length 100, offset 0 and fade 10, position 90 gives 0, 95 gives 0.5, and
                // anything past 100 saturates to 1, so the full force is subtracted.
                var force = math.unlerp(forceStart - endSettings.fade, forceStart, positions[index]);

                force = math.saturate(force);
                
                accelerations[index] -= force * endSettings.force;
            }
        }

        public override void OnUpdate()
        {
            JobForEach<ForceBuffer1DForce_LinePush, ForceBuffer1D>((obj, forceBuffer) =>
            {
                var targetObject = ForceBufferTargetUtils.GetForceTarget(obj.gameObject);
                var objectGroup = targetObject.GetComponent<PhysicsBody1DGroup>();

                var lineLengths = new NativeArray<float>(forceBuffer.tempPositions.Length, Allocator.TempJob);
                var inputNodeCounts = new NativeArray<int>(forceBuffer.tempPositions.Length, Allocator.TempJob);
                var outputNodeCounts = new NativeArray<int>(forceBuffer.tempPositions.Length, Allocator.TempJob);
                
                // Index i of these arrays matches index i of the force buffer lists, because both
                // are filled from objectGroup.objects in order.
                for (int i = 0; i < objectGroup.objects.Count; i++)
                {
                    var lineObject = objectGroup.objects[i].GetComponent<ObjectOnLine>().lineObject;
                    var lineLength = lineObject.GetComponent<LineLength>();
                    var graphNode = lineObject.GetComponent<GraphNode>();
                    
                    lineLengths[i] = lineLength.length;
                    inputNodeCounts[i] = graphNode.openInputObjects.Count;
                    outputNodeCounts[i] = graphNode.openOutputObjects.Count;
                }
    
                var j = new JobHandle();

                var startJob = new StartJob()
                {
                    positions = forceBuffer.tempPositions,

                    accelerations = forceBuffer.tempAccelerations,

                    inputNodeCounts = inputNodeCounts,
                    
                    startSettings = obj.startSettings,
                };
                
                // The end job takes the start job's handle as its dependency, because both write
                // the same acceleration list and must not run at the same time.
                j = startJob.Schedule(forceBuffer.tempPositions.Length, 32, j);
                
                var endJob = new EndJob()
                {
                    positions = forceBuffer.tempPositions,

                    accelerations = forceBuffer.tempAccelerations,

                    outputNodeCounts = outputNodeCounts,
                    
                    lineLengths = lineLengths,

                    endSettings = obj.endSettings,
                };
                
                j = endJob.Schedule(forceBuffer.tempPositions.Length, 32, j);

                var lineLengthsDeallocate = new DeallocateJob<NativeArray<float>>() {disposable = lineLengths};
                
                // Each DeallocateJob is chained after the end job, so it cannot run before both
                // jobs that read these arrays have finished.
                j = lineLengthsDeallocate.Schedule(j);
                
                var inputNodeCountsDeallocate = new DeallocateJob<NativeArray<int>>() {disposable = inputNodeCounts};

                j = inputNodeCountsDeallocate.Schedule(j);
                
                var outputNodeCountsDeallocate = new DeallocateJob<NativeArray<int>>() {disposable = outputNodeCounts};

                j = outputNodeCountsDeallocate.Schedule(j);
                
                // The returned handle covers the whole chain scheduled for this group.
                return j;                
            });  
        }
    }
}
