/*
 * Moves each character queued in `charactersToRelease` into the group on `targetGroup`, turning
 * off its input collider and its controlled-kinematic flag. The queue is emptied each update, so a
 * character is processed once per time it is queued.
 */
using UnityEngine;

public class KinematicRelease : AutoSystemData<KinematicRelease> {
	public GameObject targetGroup;
	public FastList<Character> charactersToRelease = new FastList<Character>(256);

	#region System

	public class Sys : UpdateSystem {
		public override void OnUpdate() {
			ForEach<KinematicRelease>((obj) => {
				// The target group is looked up on every update, even when the queue is empty.
				var group = obj.targetGroup.GetComponent<CharacterGroup>();
				for (var i = 0; i < obj.charactersToRelease.Count; i++){
					var character = obj.charactersToRelease[i];
					CharacterInputObjectUtils.SetInputColliderEnabled(character.inputObjectState,false);
					CharacterPhysicsRigidbodyStateUtils.SetIsControlledKinematic(character.physicsRigidbodyState,false);
					CharacterGroupUtils.ChangeGroup(character, group);
				}
				// Emptying the queue after the loop stops the same characters from being changed
				// group again on the next update.
				obj.charactersToRelease.ClearWithoutCleanup();
			});
		}
	}

	#endregion
}
