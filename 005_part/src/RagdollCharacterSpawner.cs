/*
 * Keeps a ragdoll present per spawner. While the target group has no children, elapsed time builds
 * up. Once it exceeds minDelay, a ragdoll is created at the spawner, set up from its settings, and
 * the timer resets.
 */
using UnityEngine;

public class RagdollCharacterSpawner : AutoSystemData<RagdollCharacterSpawner> {
	public GameObject targetGroup;
	public float minDelay;
	public float timeSinceRequireSpawn;

	public class Sys : SimpleSystem<RagdollCharacterSpawner> {
		protected override void OnUpdateInstance(RagdollCharacterSpawner obj) {
			// While the group has a child, the timer is neither advanced nor reset.
			if (obj.targetGroup.transform.childCount < 1) {
				obj.timeSinceRequireSpawn += Time.deltaTime;
				if (obj.timeSinceRequireSpawn > obj.minDelay) {
					var instance = CharacterManager.Object.ragdollInstantiator.Create(obj.targetGroup.transform, obj.transform.position);
					RagdollSpawnerUtils.InitSpawned(obj.gameObject, instance);
					obj.timeSinceRequireSpawn = 0;
				}
			}
		}
	}

}
