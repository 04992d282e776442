/*
 * Scales each force in the object's ForceBuffer by how far its body lies from the world origin
 * along a direction. The side of the origin is ignored. The direction comes from a Direction2D on
 * directionObject, or is the +x axis when none is set. A parallel job maps the absolute projection
 * from inputRange into outputRange and multiplies the force by the result. The job is completed
 * before the update returns.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferFadeInOnDirectionAbs
/// </summary>
public class ForceBufferFadeInOnDirectionAbs : AutoSystemData<ForceBufferFadeInOnDirectionAbs>
{    
    public GameObject directionObject;

    public FloatRange inputRange;
    public FloatRange outputRange = new FloatRange(0, 1);

    public class Sys : SimpleSystem<ForceBufferFadeInOnDirectionAbs>
    {
        private struct Job : IJobParallelFor
        {
            public float2 direction;
            public FloatRange inputRange;
            public FloatRange outputRange;

            [ReadOnly] 
            public NativeArray<float2> positions;
            public NativeArray<float2> forces;

            public void Execute(int index)
            {
                // The projection is taken from the world origin; this variant has no center
                // offset.
                var distAlongDirection = math.dot(positions[index], direction);
                // Taking the absolute value makes the fade symmetric. With direction (1,0),
                // positions (3,5) and (-3,5) both give 3 and get the same scale.
                distAlongDirection = math.abs(distAlongDirection);
                var scale = FloatRangeUtils.Map(inputRange, outputRange, distAlongDirection);
                
                forces[index] = forces[index] * scale;
            }
        }

        protected override void OnUpdateInstance(ForceBufferFadeInOnDirectionAbs obj)
        {
            var forceBufferComponent = obj.gameObject.GetComponent<ForceBuffer>();

            var dir = obj.directionObject ? obj.directionObject.GetComponent<Direction2D>().direction : new Vector2(1, 0);

            var job = new Job()
            {
                direction = dir,
                inputRange = obj.inputRange,
                outputRange = obj.outputRange,

                forces = forceBufferComponent.forces,

                positions = forceBufferComponent.positions,
            };

            JobHandle handle = job.Schedule(forceBufferComponent.forces.Length, 32);

            handle.Complete();
        }
    }
}
