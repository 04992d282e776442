/*
 * Pushes group members that are flagged as out of screen back toward the world origin.
 * OnUpdateInstance finds the force target and copies one out flag per member into a temporary
 * array, taking the flags from a CharacterGroup or a Rigidbody2DGroup. A parallel job then adds a
 * fixed-size push to each flagged item. With neither group on the target no array exists and no
 * force is added.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;
using static Unity.Mathematics.math;

public class ForceBufferForce_KeepOnScreen : AutoSystemData<ForceBufferForce_KeepOnScreen>
{
	public float keepOnScreenForceMultiplier = 10.0f;

	public class Sys : SimpleSystem<ForceBufferForce_KeepOnScreen>
	{
		protected override void OnUpdateInstance(ForceBufferForce_KeepOnScreen obj)
		{
			ForceBuffer forceBuffer = obj.GetComponent<ForceBuffer>();
			GameObject targetGameObject = ForceBufferTargetUtils.GetForceTarget(obj.gameObject);
			NativeArray<int> isOut = default;
			{
				CharacterGroup group = targetGameObject.GetComponent<CharacterGroup>();
				if (group)
				{
					isOut = new NativeArray<int>(group.groupObjects.Count, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);
					for (int i = 0; i < group.groupObjects.Count; i++)
					{
						isOut[i] = group.groupObjects[i].outOfScreen.state.isOut ? 1 : 0;
					}
				}
			}

			{
				Rigidbody2DGroup group = targetGameObject.GetComponent<Rigidbody2DGroup>();
				if (group)
				{
					// When the target also has a Rigidbody2DGroup, this array replaces the one
					// filled above, and its flags are the ones the job reads.
					isOut = new NativeArray<int>(group.bodies.Count, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);
					for (int i = 0; i < group.bodies.Count; i++)
					{
						isOut[i] = group.bodies[i].GetComponent<BoundsState>().state.isOut ? 1 : 0;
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
				// The job runs over forces.Length but reads isOut by the same index, so the group
				// must have at least that many members, listed in buffer order.
				var jobHandle = job.Schedule(forceBuffer.forces.Length, 32);
				jobHandle.Complete();
			}
		}

		private struct Job : IJobParallelFor
		{
			/// <summary>
			/// The job frees this temporary array when it finishes, so nothing here disposes it.
			/// </summary>
			[DeallocateOnJobCompletion]
			public NativeArray<int> isOut;
			public float keepOnScreenForceMultiplier;
			[ReadOnly]
			public NativeArray<float2> positions;
			public NativeArray<float2> forces;

			public void Execute(int index)
			{
				if (isOut[index] == 0)
				{
					return;
				}

				float2 direction = positions[index] - float2.zero;
				float dist = length(direction);
				float2 normalizedDirection = direction / dist;

				// The push has length keepOnScreenForceMultiplier whatever the distance, and it
				// points from the item toward (0,0).
				forces[index] += -normalizedDirection * keepOnScreenForceMultiplier;
			}
		}
	}
}
