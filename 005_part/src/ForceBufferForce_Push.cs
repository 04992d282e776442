/*
 * Pushes ForceBuffer items away from every body of a source Rigidbody2DGroup, fading the push with
 * distance. OnUpdateInstance copies the bodies' positions into a temporary array and runs a
 * parallel job that sums one push per source for each item. It then waits for the job and frees
 * the array. Without a source object, or without a Rigidbody2DGroup on it, nothing is added.
 */
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;
using Unity.Mathematics;
using static Unity.Mathematics.math;

public class ForceBufferForce_Push : AutoSystemData<ForceBufferForce_Push>
{
	[System.Serializable]
	public struct ParticlePushSettings
	{
		/// <summary>
		/// Pushes at or inside this distance get full strength.
		/// </summary>
		public float fullInfluenceRadius;
		/// <summary>
		/// Pushes at or beyond this distance get none; between the two radii the strength fades
		/// linearly.
		/// </summary>
		public float noInfluenceRadius;
		public float pushForceMultiplier;
	}

	public ParticlePushSettings settings = new ParticlePushSettings()
	{
		fullInfluenceRadius = 2.0f,
		noInfluenceRadius = 4.0f,
		pushForceMultiplier = 10.0f,
	};

	public GameObject sourceGroupObject = null;
}

public class ForceBufferForce_PushSystem : SimpleSystem<ForceBufferForce_Push>
{
	private struct CalculateForceJob : IJobParallelFor
	{
		public float time;
		public ForceBufferForce_Push.ParticlePushSettings settings;
		[ReadOnly]
		public NativeArray<float2> particlePositions;
		[ReadOnly]
		public NativeArray<float2> sourcePositions;
		public NativeArray<float2> forces;

		public void Execute(int index)
		{
			float2 force = float2.zero;
			float totalMultiplier = 0.0f;
			for (int i = 0; i < sourcePositions.Length; i++)
			{
				float2 direction = sourcePositions[i] - particlePositions[index];
				float dist = length(direction);
				// A source exactly on an item gives zero length and no direction, so it adds no push.
				direction = dist > 0.0f ? direction / dist : float2.zero;

				// InverseLerp clamps to 0..1. With radii 2 and 4, a source 3 units away gives 0.5,
				// one 1 unit away gives 1, and one 5 units away gives 0.
				float fadeMultiplier = Mathf.InverseLerp(settings.noInfluenceRadius, settings.fullInfluenceRadius, dist);
				totalMultiplier += fadeMultiplier;

				// The minus sign points the push away from the source. A source at (3,0) and an
				// item at the origin give direction (1,0) and fade 0.5, so with multiplier 10 the
				// push is (-5,0).
				force += -direction * settings.pushForceMultiplier * fadeMultiplier;
			}

			forces[index] += force;
		}
	}

	protected override void OnUpdateInstance(ForceBufferForce_Push obj)
	{
		var settings = obj;
		var forceBuffer = obj.GetComponent<ForceBuffer>();

		//	no complete source
		if (!settings.sourceGroupObject)
		{
			return;
		}

		var sourceGroup = settings.sourceGroupObject.GetComponent<Rigidbody2DGroup>();
		//	no group
		if (!sourceGroup)
		{
			return;
		}

		//	create and copy
		var sourcePositions = new NativeArray<float2>(sourceGroup.bodies.Count, Allocator.TempJob, NativeArrayOptions.ClearMemory);
		for (int i = 0; i < sourceGroup.bodies.Count; i++)
		{
			sourcePositions[i] = sourceGroup.bodies[i].position;
		}

		JobHandle jobHandle;

		var job = new CalculateForceJob()
		{
			settings = settings.settings,
			time = UnityEngine.Time.time,
			forces = forceBuffer.forces,
			particlePositions = forceBuffer.positions,
			sourcePositions = sourcePositions,
		};
		jobHandle = job.Schedule(forceBuffer.forces.Length, 1);

		jobHandle.Complete();

		// Disposed only after Complete, because the job reads the array until it finishes.
		sourcePositions.Dispose();
	}
}
