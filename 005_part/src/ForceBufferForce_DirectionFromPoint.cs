/*
 * Pushes every ForceBuffer item away from a line through center that lies across a 2D direction,
 * with a fixed strength. OnUpdateInstance takes the direction from a Direction2D on
 * directionObject, or +X when none is set, runs a parallel job over the positions and waits for
 * it.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;
using static Unity.Mathematics.math;

public class ForceBufferForce_DirectionFromPoint : AutoSystemData<ForceBufferForce_DirectionFromPoint>
{
	public GameObject directionObject;
	public Vector2 center;
	public float force;

	public class Sys : SimpleSystem<ForceBufferForce_DirectionFromPoint>
	{
		protected override void OnUpdateInstance(ForceBufferForce_DirectionFromPoint obj)
		{
			Vector2 direction = obj.directionObject ? obj.directionObject.GetComponent<Direction2D>().direction : new Vector2(1.0f, 0.0f);
			ForceBuffer forceBuffer = obj.GetComponent<ForceBuffer>();

			var job = new Job()
			{
				direction = direction,
				center = obj.center,
				force = obj.force,
				positions = forceBuffer.positions,
				forces = forceBuffer.forces,
			};
			JobHandle jobHandle = job.Schedule(forceBuffer.positions.Length, 32);

			jobHandle.Complete();
		}

		private struct Job : IJobParallelFor
		{
			public float2 direction;
			public float2 center;
			public float force;
			[ReadOnly]
			public NativeArray<float2> positions;
			public NativeArray<float2> forces;

			public void Execute(int index)
			{
				float positionDirection = dot(positions[index] - center, direction);
				// The sign picks the side. With center (0,0), direction (1,0) and force 5, an item
				// at (-3,2) gets a dot of -3 and adds (-5,0), while an item exactly on the line
				// gets sign 0 and no force.
				forces[index] += direction * sign(positionDirection) * force;
			}
		}
	}
}
