/*
 * Pushes group members back toward the world origin, separately on each axis that is flagged out
 * of screen. The flow matches ForceBufferForce_KeepOnScreen: per-member flags come from a
 * CharacterGroup or a Rigidbody2DGroup on the force target and go into a temporary OutState array.
 * A parallel job then adds the push, and only the axes that are out get a component.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;
using static Unity.Mathematics.math;

public class ForceBufferForce_KeepOnScreenSeparateAxis : AutoSystemData<ForceBufferForce_KeepOnScreenSeparateAxis>
{
	public float keepOnScreenForceMultiplier = 10.0f;

	/// <summary>
	/// Holds one out flag per axis, stored as 1 or 0 so the job reads plain ints.
	/// </summary>
	struct OutState
	{
		public int isOutX;
		public int isOutY;
	}

	public class Sys : SimpleSystem<ForceBufferForce_KeepOnScreenSeparateAxis>
	{
		protected override void OnUpdateInstance(ForceBufferForce_KeepOnScreenSeparateAxis obj)
		{
			ForceBuffer forceBuffer = obj.GetComponent<ForceBuffer>();
			GameObject targetGameObject = ForceBufferTargetUtils.GetForceTarget(obj.gameObject);
			NativeArray<OutState> isOut = default;
			{
				CharacterGroup group = targetGameObject.GetComponent<CharacterGroup>();
				if (group)
				{
					isOut = new NativeArray<OutState>(group.groupObjects.Count, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);
					for (int i = 0; i < group.groupObjects.Count; i++)
					{
						BoundsState boundsState = group.groupObjects[i].outOfScreen;
						isOut[i] = new OutState()
						{
							isOutX = boundsState.stateX.isOut ? 1 : 0,
							isOutY = boundsState.stateY.isOut ? 1 : 0
						};
					}
				}
			}

			{
				Rigidbody2DGroup group = targetGameObject.GetComponent<Rigidbody2DGroup>();
				if (group)
				{
					// When the target also has a Rigidbody2DGroup, this array replaces the one
					// filled above.
					isOut = new NativeArray<OutState>(group.bodies.Count, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);
					for (int i = 0; i < group.bodies.Count; i++)
					{
						BoundsState boundsState = group.bodies[i].GetComponent<BoundsState>();
						isOut[i] = new OutState()
						{
							isOutX = boundsState.stateX.isOut ? 1 : 0,
							isOutY = boundsState.stateY.isOut ? 1 : 0
						};
					}
				}
			}

			if (isOut.IsCreated)
			{
				var job = new Job()
				{
					isOut = isOut,
					positions = forceBuffer.positions,
					forces = forceBuffer.forces,
					keepOnScreenForceMultiplier = obj.keepOnScreenForceMultiplier
				};
				// isOut is indexed per force, so the group must list its members in buffer order
				// and have at least forces.Length of them.
				var jobHandle = job.Schedule(forceBuffer.forces.Length, 32);
				jobHandle.Complete();
			}
		}

		private struct Job : IJobParallelFor
		{
			[DeallocateOnJobCompletion]
			public NativeArray<OutState> isOut;
			public float keepOnScreenForceMultiplier;
			[ReadOnly]
			public NativeArray<float2> positions;
			public NativeArray<float2> forces;

			public void Execute(int index)
			{
				var isOutState = isOut[index];
				var isOutX = isOutState.isOutX == 1;
				var isOutY = isOutState.isOutY == 1;
				if (!isOutX && !isOutY)
				{
					return;
				}

				float2 direction = positions[index] - float2.zero;
				// Each out axis gets a unit step toward zero. At (5,-3) with only x out, the
				// direction is (-1,0). With both axes out it is (-1,1), so the push is about 1.41
				// times the multiplier. An axis sitting at exactly 0 gets sign 0 and no push.
				direction.x = isOutX ? -sign(direction.x) : 0.0f;
				direction.y = isOutY ? -sign(direction.y) : 0.0f;
				float2 normalizedDirection = direction;

				forces[index] += normalizedDirection * keepOnScreenForceMultiplier;
			}
		}
	}
}
