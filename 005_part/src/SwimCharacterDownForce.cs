/*
 * Computes a pressure for each body from its distance to a target point and stores it on that
 * body's SwimCharacterPhysics. The system gathers the positions of all bodies in a
 * Rigidbody2DGroup and runs a parallel job on them. The job normalizes each distance within the
 * distance range and reads a value from the pressure range. The system waits for the job and
 * writes the results back. The physics step then turns pressure into a downward acceleration.
 */
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class SwimCharacterDownForce : AutoSystemData<SwimCharacterDownForce>
{
    /// <summary>
    /// The two default ranges run in opposite directions. Distance 10 normalizes to the start of
    /// the range and gives pressure 1, distance 20 normalizes to the end and gives 0, so nearer
    /// bodies get more pressure.
    /// </summary>
    public Settings settings = new Settings
    {
        distance = new FloatRange(10f, 20f),
        pressure = new FloatRange(1, 0),
    };

    [System.Serializable]
    public struct Settings
    {
        public FloatRange distance;
        public FloatRange pressure;
    }
}

public class SwimCharacterDownForceSystem : SimpleSystem<SwimCharacterDownForce>
{
    protected override void OnUpdateInstance(SwimCharacterDownForce obj)
    {
        var center = ForceBufferForce_ToTarget_PositionSourceUtils.GetTargetPosition(obj.gameObject);
        var group = obj.GetComponent<Rigidbody2DGroup>();
        var count = group.bodies.Count;

        // Uninitialized memory is acceptable because the loop below writes every position. The
        // arrays use TempJob because they are passed to a job.
        var objectPosActiveArray = new NativeArray<Vector2>(count, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);
        var downForces = new NativeArray<float>(count, Allocator.TempJob);
        for (var i = 0; i < count; i++)
        {
            objectPosActiveArray[i] = group.bodies[i].transform.position;
        }
        // Set up the job data
        var job = new CalculateDownForcesJob
        {
            center = center,
            settings = obj.settings,
            positions = objectPosActiveArray,
            downAccelerations = downForces,
        };
        // Schedules one Execute per body in batches of 16, then blocks until the job is done, so
        // the results can be read and the arrays disposed in the same frame.
        JobHandle handle = job.Schedule(count, 16);
        handle.Complete();

        for (var i = 0; i < count; i++)
        {
            // downForces[i] belongs to group.bodies[i], and each body must carry a
            // SwimCharacterPhysics.
            group.bodies[i].GetComponent<SwimCharacterPhysics>().pressure = downForces[i];
        }

        downForces.Dispose();
        objectPosActiveArray.Dispose();
    }

    private struct CalculateDownForcesJob : IJobParallelFor
    {
        public Vector2 center;
        public SwimCharacterDownForce.Settings settings;
        [ReadOnly] public NativeArray<Vector2> positions;
        [WriteOnly] public NativeArray<float> downAccelerations;

        public void Execute(int index)
        {
            var pos = positions[index];

            var diff = pos - center;

            var distance = diff.magnitude;
            // The distance from the center is normalized within settings.distance, and that
            // fraction selects a value from settings.pressure.
            var distanceNormalized = FloatRangeUtils.GetNormalizedInRange(settings.distance, distance);
            var downAcceleration = FloatRangeUtils.GetValue(settings.pressure, distanceNormalized);
            downAccelerations[index] = downAcceleration;
        }
    }
}
