/*
 * Adds to each ForceBuffer item a force along a 2D direction whose strength depends on where the
 * item sits relative to a center point. The direction comes from a Direction2D on directionObject,
 * or +X when none is set. It is copied with the settings and the buffer's arrays into a parallel
 * job, and the job is completed before OnUpdateInstance returns, so the forces change in place.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;
using static Unity.Mathematics.math;

public class ForceBufferForce_DirectionFaded : AutoSystemData<ForceBufferForce_DirectionFaded>
{
	public GameObject directionObject;
	public Vector2 center;
	public FloatRange directionInputRange = new FloatRange(0.0f, 10.0f);
	public FloatRange normalInputRange = new FloatRange(5.0f, 20.0f);
	public FloatRange forceOutputRange = new FloatRange(0.0f, -64.0f);

	public class Sys : SimpleSystem<ForceBufferForce_DirectionFaded>
	{
		protected override void OnUpdateInstance(ForceBufferForce_DirectionFaded obj)
		{
			Vector2 direction = obj.directionObject ? obj.directionObject.GetComponent<Direction2D>().direction : new Vector2(1.0f, 0.0f);
			ForceBuffer forceBuffer = obj.GetComponent<ForceBuffer>();

			var job = new Job()
			{
				direction = direction,
				normal = mathutils.normal2d(direction),
				center = obj.center,
				directionInputRange = obj.directionInputRange,
				normalInputRange = obj.normalInputRange,
				forceOutputRange = obj.forceOutputRange,
				positions = forceBuffer.positions,
				forces = forceBuffer.forces,
			};
			JobHandle jobHandle = job.Schedule(forceBuffer.positions.Length, 32);

			jobHandle.Complete();
		}

		private struct Job : IJobParallelFor
		{
			public float2 direction;
			public float2 normal;
			public float2 center;
			public FloatRange directionInputRange;
			public FloatRange normalInputRange;
			public FloatRange forceOutputRange;
			[ReadOnly]
			public NativeArray<float2> positions;
			public NativeArray<float2> forces;

			public void Execute(int index)
			{
				float2 vector = positions[index] - center;
				float distInDirection = dot(vector, direction);
				// Only the size of the sideways offset counts, so items on either side of the
				// direction line are treated alike.
				float absDistInNormal = abs(dot(vector, normal));

				float normalizedInNormal = FloatRangeUtils.GetNormalizedInRange(normalInputRange, absDistInNormal);
				// The larger of the two normalized values is fed to the output range, so either a
				// large offset along the direction or a large sideways offset can set the
				// strength.
				float normalizedInDirection = max(FloatRangeUtils.GetNormalizedInRange(directionInputRange, distInDirection), normalizedInNormal);

				forces[index] += direction * FloatRangeUtils.GetValue(forceOutputRange, normalizedInDirection);
			}
		}
	}
}
