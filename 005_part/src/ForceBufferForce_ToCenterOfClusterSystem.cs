/*
 * For every object that has both the cluster force component and a ForceBuffer, adds a capped pull
 * toward each body's cluster center, plus a capped sideways component. On the main thread, the
 * center of body i's cluster is read from the force target's Rigidbody2DGroup into a temporary
 * array. A parallel job then adds the pull to force i. The array is disposed only after the job
 * has completed.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system for ForceBufferForce_ToCenterOfCluster
/// </summary>
public class ForceBufferForce_ToCenterOfClusterSystem : UpdateSystem
{
    private struct ForcesJob : IJobParallelFor
    {
        public ForceBufferForce_ToCenterOfCluster.Settings settings;
        [ReadOnly]
        public NativeArray<float2> positions;
        [ReadOnly]
        public NativeArray<float2> targetPositions;
        public NativeArray<float2> forces;

        public void Execute(int index)
        {
            float2 diff = targetPositions[index] - positions[index];

            float length = math.length(diff);

            // Bodies within 0.0001 of their center get no force, which also keeps the division
            // below away from a near-zero length.
            if (length < 0.0001f)
            {
                return;
            }

            float2 normalized = diff/length;
            
            // The pull grows with distance up to a cap. With forcePerDistance 10, a length of 2
            // and maxForce 15, min(15, 20) gives a magnitude of 15 along the direction to the
            // center.
            float2 mainForce = normalized * Mathf.Min(settings.maxForce, settings.forcePerDistance * length);
            // The sideways part is perpendicular to the pull. It scales with distance up to
            // maxTorque and is added to the pull, so the resulting force is tilted off the
            // straight line to the center.
            float2 torque = -normalized.normal2d() * Mathf.Min(settings.maxTorque, settings.torquePerDistance * length);
            float2 totalForce = mainForce + torque;

            forces[index] = forces[index] + totalForce;
        }
    }

    public override void OnUpdate()
    {
        ForEach((ForceBufferForce_ToCenterOfCluster obj, ForceBuffer forceBuffer) =>
        {
            var bodyGroup = obj.gameObject.GetForceTarget().GetComponent<Rigidbody2DGroup>();          
            var countTotal = forceBuffer.forces.Length;
            // This is a TempJob allocation that lives for one update. The loop reads bodies[i] for
            // every force index, so the group needs at least as many bodies as the buffer has
            // forces.
            var targetPositions = new NativeArray<float2>(countTotal, Allocator.TempJob);

            for (int i = 0; i < countTotal; i++)
            {
                targetPositions[i] = bodyGroup.bodies[i].GetComponent<ClusterMember>().cluster.center;
            }

            ForcesJob forcePerObjectJob = new ForcesJob()
            {
                settings = obj.settings,
                positions = forceBuffer.positions,
                targetPositions = targetPositions,
                forces =  forceBuffer.forces
            };
            
            JobHandle handle = forcePerObjectJob.Schedule(countTotal, 1);
            handle.Complete();

            targetPositions.Dispose();
        });
    }
}
