/*
 * Scales every force in the object's ForceBuffer by one multiplier in a parallel job. A multiplier
 * of 1 leaves the forces as they are, and 0 clears them. The job is completed before the update
 * returns, so later systems see the scaled values.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferMultiply
/// </summary>
public class ForceBufferMultiply : AutoSystemData<ForceBufferMultiply>
{    
    public float multiplier = 1;

    public class Sys : SimpleSystem<ForceBufferMultiply>
    {
        private struct Job : IJobParallelFor
        {
            public NativeArray<float2> forces;
            public float multiplier;
            
            public void Execute(int index)
            {
                // Each index reads and writes only its own element, which is what allows the
                // parallel job to write into the shared buffer.
                forces[index] *= multiplier;
            }
        }
        
        protected override void OnUpdateInstance(ForceBufferMultiply obj)
        {
            var forceBuffer = obj.gameObject.GetComponent<ForceBuffer>();
            
            var job = new Job()
            {
                multiplier = obj.multiplier,
                forces = forceBuffer.forces
            };
            
            JobHandle handle = job.Schedule(forceBuffer.forces.Length, 64);

            handle.Complete();
        }
    }
}
