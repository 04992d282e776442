/*
 * Adds a pull toward the world origin to every buffered force, using a strength chosen per body
 * from the int flags in ForceBufferConditionData. The offset to the origin is divided by
 * maxForceDist and clamped to length 1. The pull therefore grows linearly up to maxForceDist away
 * and stays at full strength beyond it. The whole update is skipped when the force target has no
 * CharacterGroup.
 */
using UnityEngine;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine.Serialization;

/// <summary>
/// Auto-generated system data for ForceBufferForce_ToTargetIfConditionIsMet
/// </summary>
[RequireComponent(typeof(ForceBufferConditionData))]
public class ForceBufferForce_ToTargetIfConditionIsMet : AutoSystemData<ForceBufferForce_ToTargetIfConditionIsMet>
{
    /// <summary>
    /// FormerlySerializedAs lets scenes and prefabs saved under the old field name still load their
    /// value into this field.
    /// </summary>
    [FormerlySerializedAs("mainForceMultiplier")]
    public float conditionFalseForceMultiplier = 100;

    [FormerlySerializedAs("idleForceMultiplier")]
    public float conditionTrueForceMultiplier = 10;

    /// <summary>
    /// Unity does not serialize internal fields, so this stays 10 unless code sets it.
    /// </summary>
    internal float maxForceDist = 10;

    public class Sys : SimpleSystem<ForceBufferForce_ToTargetIfConditionIsMet>
    {
        protected override void OnUpdateInstance(ForceBufferForce_ToTargetIfConditionIsMet obj)
        {
            var characterGroup = obj.gameObject.GetForceTarget().GetComponent<CharacterGroup>();

            if (!characterGroup)
            {
                return;
            }

            var conditionComponent = obj.gameObject.GetComponent<ForceBufferConditionData>();

            var buffer = obj.gameObject.GetComponent<ForceBuffer>();

            var job = new ForceBufferForce_ToTargetIfConditionIsMet.Job
            {
                conditionFalseForceMultiplier = obj.conditionFalseForceMultiplier,
                conditionTrueForceMultiplier = obj.conditionTrueForceMultiplier,
                maxForceDist = obj.maxForceDist,
                condition = conditionComponent.conditionData,
                positions = buffer.positions,
                forces = buffer.forces
            };

            JobHandle handle = job.Schedule(buffer.forces.Length, 32);

            handle.Complete();
        }
    }

    private struct Job : IJobParallelFor
    {
        public float conditionTrueForceMultiplier;
        public float conditionFalseForceMultiplier;
        public float maxForceDist;
        /// <summary>
        /// Read at the same index as positions, so it needs at least as many entries as there are
        /// forces.
        /// </summary>
        public NativeArray<int> condition;
        [ReadOnly]
        public NativeArray<float2> positions;
        public NativeArray<float2> forces;

        public void Execute(int index)
        {
            // Example with maxForceDist 10: a body at (5,0) gets (-0.5,0). A body at (20,0) gets
            // (-2,0), which is clamped to (-1,0). With a multiplier of 100 these become -50 and
            // -100.
            var forceDir = mathutils.ClampMagnitude((float2.zero - positions[index]) / maxForceDist, 1);

            // Only a flag of exactly 1 counts as met. 0, 2 or -1 all take the false multiplier.
            if (condition[index] == 1)
            {
                forceDir *= conditionTrueForceMultiplier;
            }
            else
            {
                forceDir *= conditionFalseForceMultiplier;
            }

            forces[index] = forces[index] + forceDir;
        }
    }
}
