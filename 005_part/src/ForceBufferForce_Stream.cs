/*
 * For each stream object, a parallel job adds forces into its ForceBuffer. There are three parts.
 * A force along the stream steers each body's speed along the stream toward a target speed. A push
 * across the stream moves bodies back toward the stream's axis. Perlin noise adds a sideways
 * jitter. The target speed comes from the first group member's movement steps. Each member's
 * random value is copied into a temporary native array that the job frees when it finishes.
 * Objects whose force target has no group, or an empty group, schedule nothing. Side flags can
 * switch off the stream scaling and the axis push for either side of the stream.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_Stream : AutoSystemData<ForceBufferForce_Stream>
{
    public FloatRange normalForceRange = new FloatRange(3, 1.5f);
    public FloatRange streamForceRange = new FloatRange(10, 3);
    public bool forceFromRight = true;
    public bool forceFromLeft = true;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            JobForEach<ForceBufferForce_Stream, ForceBuffer, Direction2D>(
                (obj, forceBuffer, direction) =>
                {
                    GameObject forceTarget = ForceBufferTargetUtils.GetForceTarget(obj.gameObject);
                    
                    var group = forceTarget.GetComponent<CharacterGroup>();
                    // Returning a default handle means no job was scheduled, so there is nothing
                    // to wait on.
                    if (!group || group.groupObjects.Count == 0)
                        return default(JobHandle);

                    Vector2 normalDir = mathutils.normal2d(direction.direction);

                    float targetSpeed = StepSequenceCollectionUtils.GetPossibleMaxSpeed(
                        group.groupObjects[0].movementSettingsManager.currentMovementSettings.steps);
                    // Sized to the force buffer, but filled only up to the member count.
                    // NativeArray clears its memory by default, so any remaining entries are zero.
                    var randomValues = new NativeArray<float>(forceBuffer.forces.Length, Allocator.TempJob);
                    for (int i = 0; i < group.groupObjects.Count; i++)
                    {
                        randomValues[i] = group.groupObjects[i].randomValue.value;
                    }

                    var job = new Job()
                    {
                        streamPos = (Vector2)obj.transform.position,
                        streamDir = direction.direction,
                        normalDir = normalDir,
                        targetSpeed = targetSpeed,
                        streamForceRange = obj.streamForceRange,
                        normalForceRange = obj.normalForceRange,
                        forceFromLeft = obj.forceFromLeft,
                        forceFromRight = obj.forceFromRight,
                        positions = forceBuffer.positions,
                        velocities = forceBuffer.velocities,
                        forces = forceBuffer.forces,
                        randomValues = randomValues,
                    };
                    // Runs one Execute per buffered position, in batches of 32 indices.
                    return job.Schedule(forceBuffer.positions.Length, 32);
                });
        }

        private struct Job : IJobParallelFor
        {
            public float2 streamPos;
            public float2 streamDir;
            public float2 normalDir;
            public FloatRange streamForceRange;
            public FloatRange normalForceRange;
            public float targetSpeed;
            public bool forceFromRight;
            public bool forceFromLeft;

            [ReadOnly] public NativeArray<float2> positions;
            [ReadOnly] public NativeArray<float2> velocities;
            /// <summary>
            /// Freed automatically when the job completes, so the scheduling code never disposes
            /// it.
            /// </summary>
            [ReadOnly, DeallocateOnJobCompletion] public NativeArray<float> randomValues;

            public NativeArray<float2> forces;

            public void Execute(int index)
            {
                // The signed distance from the stream's axis along normalDir. The sign tells which
                // side the body is on.
                float dot = math.dot(positions[index] - streamPos, normalDir);
                float normalDist = math.abs(dot);

                float2 force = float2.zero;

                // A dot of exactly zero counts as the left side.
                bool doForce = dot > 0 ? forceFromRight : forceFromLeft;
                // When the side's flag is off, the multiplier stays 1. Full along-stream steering
                // still applies, and only the push toward the axis is skipped.
                float normalMultiplier = 1f;
                if (doForce)
                {
                    normalMultiplier = FloatRangeUtils.GetNormalizedInRange(streamForceRange, normalDist);
                }

                float dotDirVel = math.dot(velocities[index], streamDir);
                // Example: targetSpeed 5, current speed along the stream 3, multiplier 0.5 gives 1
                // × streamDir, which becomes 100 after scaling. A body already faster than
                // targetSpeed gets a negative value and is braked.
                float2 targetVel = (targetSpeed - dotDirVel) * normalMultiplier * streamDir;

                force += targetVel * 100;

                if (doForce)
                {
                    float s = FloatRangeUtils.GetNormalizedInRange(normalForceRange, normalDist);
                    // The sign times −normalDir always points back across the axis, toward the
                    // stream's center line.
                    float2 diff = math.sign(dot) * s * -normalDir;
                    force += diff * 100;
                }

                float randomVal = randomValues[index];
                // Scaling the position by 1/40 makes the noise vary slowly over space. The
                // per-character offset keeps two characters at the same spot from getting the same
                // noise.
                float2 randomPos = (positions[index] / 40) +
                                   new float2(randomVal * 9999, randomVal * 999); 
                // Subtracting 0.5 centers the noise, so the jitter pushes both ways along the
                // normal.
                float2 randomDiff = (Mathf.PerlinNoise(randomPos.x, randomPos.y) - 0.5f) * normalDir;
                force += randomDiff * 50;
                
                // Adds to the existing value, so forces written into this buffer elsewhere are
                // kept.
                forces[index] += force;
            }
        }
    }
}
