/*
 * Adds a force to each ForceBuffer item based on its position relative to the world origin,
 * handling the two axes separately. A parallel job maps the positive part of x through xRange into
 * xForceRange. It maps |y| through yRange into yForceRange and applies the sign of y. The update
 * waits for the job before returning.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;

public class ForceBufferForce_SurfaceTension : AutoSystemData<ForceBufferForce_SurfaceTension>
{
	public FloatRange xRange = new FloatRange(0.0f, 10.0f);
	public FloatRange yRange = new FloatRange(5.0f, 20.0f);
	public FloatRange xForceRange = new FloatRange(-32.0f, -64.0f);
	public FloatRange yForceRange = new FloatRange(0.0f, -64.0f);

	public class Sys : SimpleSystem<ForceBufferForce_SurfaceTension>
	{
		private struct Job : IJobParallelFor
		{
			public FloatRange xRange;
			public FloatRange yRange;
			public FloatRange xForceRange;
			public FloatRange yForceRange;
			[ReadOnly]
			public NativeArray<float2> positions;
			public NativeArray<float2> forces;

			public void Execute(int index)
			{
				float2 distanceVector = positions[index];
				float absolutePositionY = math.abs(distanceVector.y);

				float normalizedY = FloatRangeUtils.GetNormalizedInRange(yRange, absolutePositionY);
				// All items with x at or below zero are treated as x = 0.
				float normalizedX = FloatRangeUtils.GetNormalizedInRange(xRange, math.max(0.0f, distanceVector.x));

				float addedForceX = FloatRangeUtils.GetValue(xForceRange, normalizedX);
				// The sign of y mirrors the force across the x axis. With a negative range value,
				// as the default's nonzero end is, the force points back toward y = 0, and items
				// exactly at y = 0 get no y force.
				float addedForceY = math.sign(distanceVector.y) * FloatRangeUtils.GetValue(yForceRange, normalizedY);

				forces[index] += new float2(addedForceX, addedForceY);
			}
		}

		protected override void OnUpdateInstance(ForceBufferForce_SurfaceTension obj)
		{
			ForceBuffer forceBuffer = obj.GetComponent<ForceBuffer>();

			var job = new Job()
			{
				xRange = obj.xRange,
				yRange = obj.yRange,
				xForceRange = obj.xForceRange,
				yForceRange = obj.yForceRange,
				positions = forceBuffer.positions,
				forces = forceBuffer.forces,
			};
			JobHandle jobHandle = job.Schedule(forceBuffer.positions.Length, 32);

			jobHandle.Complete();
		}
	}
}
