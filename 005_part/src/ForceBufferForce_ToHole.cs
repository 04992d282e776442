/*
 * Pulls bodies toward a center point when their angle around that center is close to any of the
 * input angles. It also records how strongly each body was pulled. A job computes each body's
 * angle in degrees. For each input angle, it adds a weight that is 1 inside the full-force band
 * and falls linearly to 0 at maxAngle. When the sum is positive, the force toward center, scaled
 * by pushForceMultiplier and the sum, is added. Every sum is stored in the persistent forceWeights
 * list, which the fall-in-hole system in this document reads. inputAngles is rewritten by the
 * mouse and velocity systems here.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferForce_ToHole
/// </summary>
[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_ToHole : AutoSystemData<ForceBufferForce_ToHole>
{
    public List<float> inputAngles = new List<float>();
    public float maxAngle = 45.0f;
    public float pushForceMultiplier = 2000f;

    /// <summary>
    /// Owned by this component: created in Awake, disposed in OnDestroy, and resized every update
    /// to the number of buffered positions.
    /// </summary>
    internal NativeList<float> forceWeights;

    /// <summary>
    /// The fraction of maxAngle over which the weight fades out. The job receives 1 minus this
    /// value as the full-force multiplier.
    /// </summary>
    public float normalizedFadeDist;

    private void Awake()
    {
        forceWeights = new NativeList<float>(Allocator.Persistent);
    }

    private void OnDestroy()
    {
        forceWeights.Dispose();
    }

    internal Vector2 center = Vector2.zero;

    public class Sys : SimpleSystem<ForceBufferForce_ToHole>
    {
        private struct CalculateForces : IJobParallelFor
        {
            public float2 center;
            public float maxAngle;
            public float forceMultiplier;
            [ReadOnly] public NativeArray<float2> pos;
            [ReadOnly] public NativeArray<float> inputAngles;
            public float fullForceAngleMultiplier;
            public NativeArray<float> forceWeights;

            public NativeArray<float2> forces;

            public void Execute(int index)
            {
                var posToTargetDiff = pos[index] - center;
                var curTargetAngle = Mathf.Rad2Deg * math.atan2(posToTargetDiff.y, posToTargetDiff.x);

                float totalWeight = 0;

                for (int i = 0; i < inputAngles.Length; i++)
                {
                    // The angular gap, in degrees, between the body's direction from center and
                    // this input angle.
                    var angle = math.abs(mathutils.DeltaAngle(curTargetAngle, inputAngles[i]));
                    // Example: with maxAngle 45 and normalizedFadeDist 0.2, the bound is 36 minus
                    // a tiny amount. unlerp(45, ~36, angle) then gives 1 at 36°, 0.5 at 40.5° and
                    // 0 at 45°, and saturate clamps values outside that band. The subtracted
                    // 0.0001 keeps the two bounds apart when normalizedFadeDist is 0.
                    var fullForceAngle = maxAngle * fullForceAngleMultiplier - 0.0001f;
                    var fullForceWeight = math.saturate(math.unlerp(maxAngle, fullForceAngle, angle));

                    // Weights add up, so a body inside the bands of two input angles gets a total
                    // of up to 2 and twice the force.
                    totalWeight += fullForceWeight;
                }

                if (totalWeight > 0)
                {
                    float length = math.length(posToTargetDiff);

                    // The direction points from the body to center. A body exactly on center gets
                    // a zero direction instead of a division by zero.
                    var dir = length > 0 ? -posToTargetDiff / length : float2.zero;

                    var f = dir * forceMultiplier * totalWeight;
                    forces[index] = forces[index] + f;
                }

                // Written for every body, including those with zero weight, so no entry keeps a
                // value from an earlier update.
                forceWeights[index] = totalWeight;
            }
        }

        protected override void OnUpdateInstance(ForceBufferForce_ToHole obj)
        {
            var buffer = obj.gameObject.GetComponent<ForceBuffer>();

            // The job cannot read a managed List, so the angles are copied into a NativeArray.
            // Uninitialized memory is fine because the loop below writes every element.
            var modifiedAngles = new NativeArray<float>(obj.inputAngles.Count, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);

            var countTotal = buffer.forces.Length;


            for (int i = 0; i < obj.inputAngles.Count; i++)
            {
                modifiedAngles[i] = (obj.inputAngles[i]);
            }

            // Each element is written by the job, so the uninitialized resize leaves no stale gaps
            // after it completes.
            obj.forceWeights.ResizeUninitialized(buffer.positions.Length);

            var job = new CalculateForces
            {
                forceMultiplier = obj.pushForceMultiplier,
                center = obj.center,
                maxAngle = obj.maxAngle,
                forceWeights = obj.forceWeights,
                inputAngles = modifiedAngles,
                fullForceAngleMultiplier = 1 - obj.normalizedFadeDist,

                pos = buffer.positions,

                forces = buffer.forces,
            };

            // The count comes from forces while positions and forceWeights are indexed the same
            // way, so all three are expected to have the same length.
            JobHandle handle = job.Schedule(countTotal, 32);

            handle.Complete();

            modifiedAngles.Dispose();
        }
    }
}
