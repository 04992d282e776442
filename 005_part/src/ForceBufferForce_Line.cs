/*
 * Pulls each ForceBuffer item toward the item before it, so the items trail one another like a
 * chain, and damps the velocities of every item after the first. For each instance, OnUpdate
 * chains four jobs on one handle: copy each item's previous position into a temporary array, add a
 * force toward that target, free the array, then scale the velocities. The combined handle is
 * returned to JobForEach rather than completed here.
 */
using System;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine.Serialization;
using static Unity.Mathematics.math;

public class ForceBufferForce_Line : AutoSystemData<ForceBufferForce_Line>
{
	[Serializable]
	public struct TargetForceSettings
	{
		public float forceMultiplier;
		public FloatRange distanceRange;
	}
	/// <summary>
	/// Lets values saved under the field name forceSettings load into this field.
	/// </summary>
	[FormerlySerializedAs("forceSettings")]
	public TargetForceSettings targetForceSettings = new TargetForceSettings()
	{
		forceMultiplier = 50.0f,
		distanceRange = new FloatRange(4.0f, 6.0f),
	};

	/// <summary>
	/// Damping rate for the velocities of items after the first; 0 leaves them unchanged.
	/// </summary>
	public float followerDrag;

	public class Sys : UpdateSystem
	{
		private struct SetTargetToNextPosJob : IJobParallelFor
		{
			[WriteOnly]
			public NativeSlice<float2> targetPositions;
			[ReadOnly]
			public NativeSlice<float2> positions;

			public void Execute(int index)
			{
				// Item 0 targets its own position, so its distance is zero and
				// ForceToTargetPositionJob skips it.
				targetPositions[index] = (index > 0) ? positions[index - 1] : positions[0];
			}
		}

		private struct ForceToTargetPositionJob : IJobParallelFor
		{
			public TargetForceSettings forceSettings;
			[ReadOnly]
			public NativeArray<float2> targetPositions;
			[ReadOnly]
			public NativeArray<float2> positions;
			public NativeArray<float2> forces;

			public void Execute(int index)
			{
				float2 vector = targetPositions[index] - positions[index];
				float dist = length(vector);

				// Skips items sitting on their target, which would otherwise divide by zero when
				// normalizing.
				if (dist < 0.0000001f)
				{
					return;
				}

				float2 normalizedDirection = vector / dist;
				float normalizedDist = FloatRangeUtils.GetNormalizedInRange(forceSettings.distanceRange, dist);
				// The direction is a unit vector, so the pull equals the normalized distance in
				// distanceRange (4 to 6 by default) times forceMultiplier.
				forces[index] += (normalizedDist * normalizedDirection) * forceSettings.forceMultiplier;
			}
		}

		private struct MultiplyJob : IJobParallelFor
		{
			public float multiplier;
			public NativeSlice<float2> values;

			public void Execute(int index)
			{
				values[index] *= multiplier;
			}
		}

		public override void OnUpdate()
		{
			JobForEach<ForceBufferForce_Line, ForceBuffer>((obj, forceBuffer) =>
			{
				var targetPositions = new NativeArray<float2>(forceBuffer.positions.Length, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);

				var handle = default(JobHandle);

				handle = new SetTargetToNextPosJob()
				{
					targetPositions = targetPositions,
					positions = forceBuffer.positions,
				}.Schedule(targetPositions.Length, 32, handle);

				handle = new ForceToTargetPositionJob()
				{
					forceSettings = obj.targetForceSettings,
					targetPositions = targetPositions,
					positions = forceBuffer.positions,
					forces = forceBuffer.forces,
				}.Schedule(forceBuffer.forces.Length, 32, handle);

				// Each job is scheduled on the previous handle, so the array is freed only after
				// both jobs that read it have finished.
				handle = new DeallocateJob<NativeArray<float2>>()
				{
					disposable = targetPositions,
				}.Schedule(handle);

				if (forceBuffer.velocities.Length > 0)
				{
					// Slice(1) leaves item 0's velocity undamped, and the length check keeps Slice
					// from running on an empty array.
					var velocitiesSlice = forceBuffer.velocities.Slice(1);
					// Repeated steps compound to exp(-followerDrag * elapsed time) whatever the
					// step size. With dt 0.02 and followerDrag 5, the factor is exp(-0.1), about
					// 0.905 per step.
					var multiply = exp(-PhysicsTime.dt * obj.followerDrag);
					handle = new MultiplyJob()
					{
						multiplier = multiply,
						values = velocitiesSlice,
					}.Schedule(velocitiesSlice.Length, 32, handle);
				}

				return handle;
			});
		}
	}
}
