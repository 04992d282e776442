/*
 * Clears the buffered force of every body that is closer to the world origin than minDist and
 * leaves the others unchanged. The force target's CharacterGroup acts only as a gate: without one,
 * nothing is done. The job is completed before the update returns.
 */
using UnityEngine;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;

/// <summary>
/// Auto-generated system data for ForceBufferResetIfClose
/// </summary>
public class ForceBufferResetIfClose : AutoSystemData<ForceBufferResetIfClose>
{
    public float minDist;

    public class Sys : SimpleSystem<ForceBufferResetIfClose>
    {
        protected override void OnUpdateInstance(ForceBufferResetIfClose obj)
        {
            var characterGroup = obj.gameObject.GetForceTarget().GetComponent<CharacterGroup>();

            if (characterGroup == null)
            {
                return;
            }

            var buffer = obj.gameObject.GetComponent<ForceBuffer>();

            var job = new Job
            {
                minDist = obj.minDist,
                positions = buffer.positions,
                forces = buffer.forces
            };

            JobHandle handle = job.Schedule(buffer.forces.Length, 32);

            handle.Complete();
        }
    }

    private struct Job : IJobParallelFor
    {
        [ReadOnly]
        public NativeArray<float2> positions;

        public NativeArray<float2> forces;

        public float minDist;

        public void Execute(int index)
        {
            // The comparison is strict. A body exactly minDist away keeps its force, and with
            // minDist 0 no force is ever cleared because a length is never negative.
            if (math.length(float2.zero - positions[index]) < minDist)
            {
                forces[index] *= 0;
            }
        }
    }
}
