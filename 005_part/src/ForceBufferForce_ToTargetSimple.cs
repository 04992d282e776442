/*
 * Adds a pull of fixed strength toward the target position to every buffered force. The target is
 * resolved by ForceBufferForce_ToTarget_PositionSourceUtils. The offset is normalized, so every
 * body gets exactly `force` in magnitude, whatever its distance. The job is completed before the
 * update returns.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferForce_ToTargetSimple
/// </summary>
[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_ToTargetSimple : AutoSystemData<ForceBufferForce_ToTargetSimple>
{
    public float force = 100f;
}

public class ForceBufferForce_ToTargetSimpleSystem : SimpleSystem<ForceBufferForce_ToTargetSimple>
{
    protected override void OnUpdateInstance(ForceBufferForce_ToTargetSimple obj)
    {
        Vector2 targetPos = ForceBufferForce_ToTarget_PositionSourceUtils.GetTargetPosition(obj.gameObject);

        var buffer = obj.gameObject.GetComponent<ForceBuffer>();

        var job = new Job()
        {
            targetPosition = targetPos,
            force = obj.force,

            positions = buffer.positions,
            forces = buffer.forces,
        };

        // Each job iteration is a few arithmetic operations, so a batch of 64 indices per worker
        // keeps scheduling overhead low.
        var handle = job.Schedule(buffer.forces.Length, 64);

        handle.Complete();
    }

    private struct Job : IJobParallelFor
    {
        public float2 targetPosition;
        public float force;

        [ReadOnly]
        public NativeArray<float2> positions;
        public NativeArray<float2> forces;

        public void Execute(int index)
        {
            float2 f = targetPosition - positions[index];

            // A body exactly on the target has a zero vector here, which adds no pull.
            forces[index] = forces[index] + math.normalizesafe(f) * force;
        }
    }
}
