/*
 * Moves every member of a group along its `Direction2D` by a fraction of the length of the group's
 * `FloatRangeComponent` range. A group without that component is left where it is.
 */
using UnityEngine;

public class Setup_MoveAlongStream : AutoSystemData<Setup_MoveAlongStream> {
	public GameObject groupObject;
	public float normalizedOffset = -1;

	#region System

	public class SetupSys : SimpleSystem<Setup_MoveAlongStream> {
		protected override void OnUpdateInstance(Setup_MoveAlongStream obj) {
			var group = obj.groupObject.GetComponent<CharacterGroup>();
			var dir = group.GetComponent<Direction2D>();
			var streamingForce = group.GetComponent<FloatRangeComponent>();
			// Groups without a range component are skipped before `Direction2D` is used.
			if(!streamingForce){
				return;
			}
			var length = FloatRangeUtils.GetLength(streamingForce.range);
			// Example: a range length of 6 with the default `normalizedOffset` of -1 gives an
			// offset of -6, which moves each character 6 units against the direction.
			var offset = length*obj.normalizedOffset;
			var groups = group.groupObjects;
			var vector = (dir.direction * offset);
			for (var i = 0; i < groups.Count; i++){
				var character = groups[i];
				CharacterPhysicsRigidbodyStateUtils.MoveByOffset(character.physicsRigidbodyState, character.outOfScreen, character.inputObjectState, vector);
			}
		}
	}

	#endregion
}
