/*
 * Scales each force in the object's ForceBuffer by where its body lies along a direction, measured
 * from a fixed center point. The direction comes from a Direction2D on directionObject, or is the
 * +x axis when no object is set. A parallel job projects each position onto that direction and
 * maps the result from inputRange into outputRange. It then multiplies the force by that factor.
 * The job is completed before the method returns, so systems that run afterwards see the scaled
 * forces.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferFadeInOnDirection
/// </summary>
public class ForceBufferFadeInOnDirection : AutoSystemData<ForceBufferFadeInOnDirection>
{    
    public GameObject directionObject;

    public FloatRange inputRange;
    public Vector2 center;
    public FloatRange outputRange = new FloatRange(0, 1);

    public class Sys : SimpleSystem<ForceBufferFadeInOnDirection>
    {
        private struct Job : IJobParallelFor
        {
            public float2 center;
            public float2 direction;
            public FloatRange inputRange;
            public FloatRange outputRange;

            [ReadOnly] 
            public NativeArray<float2> positions;
            public NativeArray<float2> forces;

            public void Execute(int index)
            {
                // Signed projection of the offset from center. It equals the signed distance only
                // when direction has unit length; otherwise it is scaled by that length.
                var distAlongDirection = math.dot(positions[index] - center, direction);
                var scale = FloatRangeUtils.Map(inputRange, outputRange, distAlongDirection);
                
                forces[index] = forces[index] * scale;
            }
        }

        protected override void OnUpdateInstance(ForceBufferFadeInOnDirection obj)
        {
            var forceBufferComponent = obj.gameObject.GetComponent<ForceBuffer>();

            // Unity's implicit bool on GameObject picks the +x fallback when directionObject is
            // unassigned or destroyed.
            var dir = obj.directionObject ? obj.directionObject.GetComponent<Direction2D>().direction : new Vector2(1, 0);

            var job = new Job()
            {
                center = obj.center,
                direction = dir,
                inputRange = obj.inputRange,
                outputRange = obj.outputRange,

                forces = forceBufferComponent.forces,

                positions = forceBufferComponent.positions,
            };

            // The job runs once per force, and positions is read at the same indices, so it must
            // be at least as long as forces.
            JobHandle handle = job.Schedule(forceBufferComponent.forces.Length, 32);

            handle.Complete();
        }
    }
}
