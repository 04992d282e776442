/*
 * Adds a Perlin-noise force to each ForceBuffer item. Each update first advances the stored noise
 * offset by the physics step. A parallel job then samples a 2D noise vector at each position,
 * shifted by that offset and divided by the scale, and multiplies it per axis by forceMultiplier.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_PerlinNoise : AutoSystemData<ForceBufferForce_PerlinNoise>
{
	public Vector2 forceMultiplier = Vector2.one * 10.0f;
	public PerlinNoiseState noiseState = PerlinNoiseState.One;
}

public class ForceBufferForce_PerlinNoiseSystem : SimpleSystem<ForceBufferForce_PerlinNoise>
{
	private struct CalculateForceJob : IJobParallelFor
	{
		public float2 noiseMultiplier;
		public PerlinNoiseState noiseState;
		[ReadOnly]
		public NativeArray<float2> particlePositions;
		public NativeArray<float2> forces;

		public void Execute(int index)
		{
			float2 addedForce = (float2)PerlinUtils.GetVector2(PerlinNoiseStateUtils.GetInput(ref noiseState, particlePositions[index])) * noiseMultiplier;
			forces[index] += addedForce;
		}
	}

	protected override void OnUpdateInstance(ForceBufferForce_PerlinNoise obj)
	{
		ForceBuffer forceBuffer = obj.GetComponent<ForceBuffer>();

		// Stepping by ref changes the component's own state, so the offset keeps growing across
		// updates and the noise field drifts over time.
		PerlinNoiseStateUtils.Step(ref obj.noiseState, PhysicsTime.dt);

		var job = new CalculateForceJob()
		{
			noiseMultiplier = obj.forceMultiplier,
			noiseState = obj.noiseState,
			forces = forceBuffer.forces,
			particlePositions = forceBuffer.positions,
		};
		// The job works on a copy of the state taken after stepping.
		JobHandle jobHandle = job.Schedule(forceBuffer.forces.Length, 1);

		jobHandle.Complete();
	}
}
