/*
 * Each update, replaces characters in a group that are lying and whose animation has stopped
 * playing with ragdolls spawned at the same visible position. The old character is removed from
 * its group and marked for destruction.
 */
using UnityEngine;

public class ReplaceLyingByRagdollSpawner : AutoSystemData<ReplaceLyingByRagdollSpawner> {
public GameObject groupObject;
public class Sys : SimpleSystem<ReplaceLyingByRagdollSpawner> {
protected override void OnUpdateInstance(ReplaceLyingByRagdollSpawner obj) {
// Walks children from the end, so ragdolls added under the same transform during the loop get
// higher indices and are not visited.
for (int i = obj.groupObject.transform.childCount - 1; i >= 0; i--) {
Character character = obj.groupObject.transform.GetChild(i).GetComponent<Character>();
if (!!character && character.animationFsm.currentState is CharacterStateLie && !character.animationPlayer.isPlaying) {
if (!!character.group) {
CharacterGroupUtils.Remove(character.group, character);
}
DestroyStateUtils.MarkForDestroy(character.gameObject);
GameObject instance = InstantiatorUtils.Create(FirstInstance<CharacterManager>.Object.ragdollInstantiator, obj.groupObject.transform, character.visiblePosition);
RagdollSpawnerUtils.InitSpawned(obj.gameObject, instance);
}}}}
}
