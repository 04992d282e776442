/*
 * Holds serialized tuning for a force and a torque, each given as a rate per unit of distance with
 * a maximum, along with their defaults.
 */
using UnityEngine;

public class ForceBufferForce_ToCenterOfCluster : AutoSystemData<ForceBufferForce_ToCenterOfCluster>
{
	[System.Serializable]
	public struct Settings
	{
		public float forcePerDistance;
		public float maxForce;
		public float torquePerDistance;
		public float maxTorque;
	}

	public Settings settings = new Settings()
	{
		forcePerDistance = 10.0f,
		maxForce = 100.0f,
		torquePerDistance = 1.0f,
		maxTorque = 100.0f,
	};
}
