/*
 * Adds a random force to each ForceBuffer item on the main thread every update. Each item gets a
 * point inside the unit circle scaled by forceMultiplier, so each added force has length at most
 * forceMultiplier.
 */
using UnityEngine;

[RequireComponent(typeof(ForceBuffer))]
public class ForceBufferForce_Random : AutoSystemData<ForceBufferForce_Random>
{
	public float forceMultiplier = 1.0f;
}

public class ForceBufferForce_RandomSystem : SimpleSystem<ForceBufferForce_Random>
{
	protected override void OnUpdateInstance(ForceBufferForce_Random obj)
	{
		ForceBuffer forceBuffer = obj.GetComponent<ForceBuffer>();

		int count = forceBuffer.forces.Length;
		for (int i = 0; i < count; i++)
		{
			forceBuffer.forces[i] += (Unity.Mathematics.float2)Random.insideUnitCircle * obj.forceMultiplier;
		}
	}
}
