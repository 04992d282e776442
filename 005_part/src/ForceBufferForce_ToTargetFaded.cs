/*
 * Adds to each buffered force a pull toward a target position, with a strength that depends on the
 * body's distance. The target is resolved by ForceBufferForce_ToTarget_PositionSourceUtils. The
 * job places the distance within forceFadeDistance as a normalized value and reads a factor from
 * forceToPosition at that value. It then adds the negated offset times that factor. Because the
 * offset is not normalized, the pull also grows with distance.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferForce_ToTargetFaded
/// </summary>
[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_ToTargetFaded : AutoSystemData<ForceBufferForce_ToTargetFaded>
{
    [System.Serializable]
    public struct Settings
    {
        public FloatRange forceFadeDistance;
        public FloatRange forceToPosition;
    }

    public Settings settings = new Settings()
    {
        forceFadeDistance = new FloatRange(0.1f, 0.1f),
        forceToPosition = new FloatRange(0.1f, 0.1f)
    };
}

public class ForceBufferForce_ToTargetFadedSystem : SimpleSystem<ForceBufferForce_ToTargetFaded>
{
    private struct ForceToTargetFadedJob : IJobParallelFor
    {
        public float2 center;

        public ForceBufferForce_ToTargetFaded.Settings settings;

        [ReadOnly]
        public NativeArray<float2> positions;
        public NativeArray<float2> forces;

        public void Execute(int index)
        {
            float2 f = positions[index] - center;
            var length = math.length(f);

            var forceToIndex = FloatRangeUtils.GetNormalizedInRange(settings.forceFadeDistance, length);

            // -f points from the body to the center. For example, if the factor is 0.5, a body at
            // offset (4,0) gets (-2,0) added to its force.
            forces[index] = forces[index] + (-f * FloatRangeUtils.GetValue(settings.forceToPosition, forceToIndex));
        }
    }

    protected override void OnUpdateInstance(ForceBufferForce_ToTargetFaded obj)
    {
        Vector2 center = ForceBufferForce_ToTarget_PositionSourceUtils.GetTargetPosition(obj.gameObject);

        var buffer = obj.gameObject.GetComponent<ForceBuffer>();

        var job = new ForceToTargetFadedJob()
        {
            center = center,
            settings = obj.settings,

            positions = buffer.positions,
            forces = buffer.forces,
        };

        // Completing here lets later systems in the same update read the updated forces.
        var handle = job.Schedule(buffer.forces.Length, 32);

        handle.Complete();
    }
}
