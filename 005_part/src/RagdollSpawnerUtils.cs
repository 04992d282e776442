/*
 * Applies optional ragdoll settings from a spawner to a new ragdoll instance. Linear and angular
 * velocity go to every Rigidbody2D under it, including inactive ones. The shadow plane goes to
 * each ProjectedShadow. The static lists are reused as result buffers, which
 * GetComponentsInChildren refills on each call.
 */
using System.Collections.Generic;
using UnityEngine;

static class RagdollSpawnerUtils {

	static List<ProjectedShadow> shadowComps = new List<ProjectedShadow>();
	static List<Rigidbody2D> rbs = new List<Rigidbody2D>();

	public static void InitSpawned(GameObject spawnerObj, GameObject instance) {

		var vSetting = spawnerObj.GetComponent<RagdollSpawnerSettings_LinearVelocity>();
		if (vSetting) {
			// The buffer is refilled here and again for angular velocity, so each block sees this
			// instance's bodies only.
			instance.GetComponentsInChildren(true, rbs);
			for (int i = 0; i < rbs.Count; i++) {
				rbs[i].velocity = vSetting.velocity;
			}
		}

		var avSetting = spawnerObj.GetComponent<RagdollSpawnerSettings_AngularVelocity>();
		if (avSetting) {
			instance.GetComponentsInChildren(true, rbs);
			for (int i = 0; i < rbs.Count; i++) {
				rbs[i].angularVelocity = avSetting.angularVelocity;
			}
		}

		var sSetting = spawnerObj.GetComponent<RagdollSpawnerSettings_ShadowPlane>();
		if (sSetting) {
			// Unlike the rigidbody lookups, inactive shadow components are not included.
			instance.GetComponentsInChildren(shadowComps);
			for (int i = 0; i < shadowComps.Count; i++) {
				shadowComps[i].targetSurface = sSetting.shadowPlaneObject;
			}
		}

	}

}
