/*
 * Optional spawner settings read by RagdollSpawnerUtils.InitSpawned: initial linear and angular
 * velocity for the ragdoll's rigidbodies, and the surface its shadows project onto.
 */
using UnityEngine;

public class RagdollSpawnerSettings_AngularVelocity : AutoSystemData<RagdollSpawnerSettings_AngularVelocity> {
	public float angularVelocity;
}

public class RagdollSpawnerSettings_LinearVelocity : AutoSystemData<RagdollSpawnerSettings_LinearVelocity> {
	public Vector2 velocity;
}

public class RagdollSpawnerSettings_ShadowPlane : AutoSystemData<RagdollSpawnerSettings_ShadowPlane> {
	public GameObject shadowPlaneObject;
}
