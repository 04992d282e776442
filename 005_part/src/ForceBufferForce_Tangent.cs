/*
 * Adds a swirling force that pushes each ForceBuffer item sideways around a center, taken from the
 * target position of the component's GameObject. A parallel job normalizes each item's distance in
 * the distance range and maps it into the tangentForce range. It applies that value along the
 * direction at right angles to the item's offset from the center.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_Tangent : AutoSystemData<ForceBufferForce_Tangent>
{
	[System.Serializable]
	public struct Settings
	{
		public FloatRange distance;
		public FloatRange tangentForce;
	}

	public Settings settings = new Settings()
	{
		tangentForce = new FloatRange(0.1f, 0.1f),
		distance = new FloatRange(10.0f, 20.0f),
	};
}

public class ForceBufferForce_TangentSystem : SimpleSystem<ForceBufferForce_Tangent>
{
	private struct CalculateVortexForcesJob : IJobParallelFor
	{
		public float2 center;
		public ForceBufferForce_Tangent.Settings settings;
		[ReadOnly]
		public NativeArray<float2> positions;
		public NativeArray<float2> forces;

		public void Execute(int index)
		{
			var distanceVector = positions[index] - center;
			var dist = math.length(distanceVector);
			// Items on the center have no defined direction, and skipping them keeps normalize
			// from dividing by nearly zero.
			if (dist < 0.00001f)
			{
				return;
			}

			var distForce = FloatRangeUtils.GetNormalizedInRange(settings.distance, dist);

			// Negating the 2D normal picks the turn direction; flipping this sign reverses the
			// swirl.
			var tangentDirection = -mathutils.normal2d(math.normalize(distanceVector));
			forces[index] += tangentDirection * FloatRangeUtils.GetValue(settings.tangentForce, distForce);
		}
	}

	protected override void OnUpdateInstance(ForceBufferForce_Tangent obj)
	{
		Vector2 center = ForceBufferForce_ToTarget_PositionSourceUtils.GetTargetPosition(obj.gameObject);
		ForceBuffer forceBuffer = obj.GetComponent<ForceBuffer>();

		JobHandle jobHandle;

		CalculateVortexForcesJob job = new CalculateVortexForcesJob()
		{
			center = center,
			settings = obj.settings,
			positions = forceBuffer.positions,
			forces = forceBuffer.forces,
		};
		jobHandle = job.Schedule(forceBuffer.forces.Length, 16);

		jobHandle.Complete();
	}
}
