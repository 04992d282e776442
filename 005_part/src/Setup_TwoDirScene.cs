/*
 * Gives the first two group members opposite pointing directions, left and right, and resets them
 * into the pointing state. Every other member gets an alternating stored direction and then points
 * at nothing.
 */
using UnityEngine;

public class Setup_TwoDirScene : AutoSystemData<Setup_TwoDirScene> {
	public GameObject groupObject;

	#region System

	public class SetupSys : SimpleSystem<Setup_TwoDirScene> {
		protected override void OnUpdateInstance(Setup_TwoDirScene obj) {
			var group = obj.groupObject.GetComponent<CharacterGroup>();
			// Indexing `[0]` and `[1]` requires the group to have at least two members.
			CharacterPointingStateUtils.SetPointAtDirection(group.groupObjects[0].pointingState, Vector2.left);
			CharacterStateUtils.ResetWithState<CharacterStatePointing>(group.groupObjects[0]);
			CharacterPointingStateUtils.SetPointAtDirection(group.groupObjects[1].pointingState, Vector2.right);
			CharacterStateUtils.ResetWithState<CharacterStatePointing>(group.groupObjects[1]);
			for (var i = 2; i < group.groupObjects.Count; i++){
				// Even indices get left and odd ones get right, so indices 2, 3, 4 give left,
				// right, left.
				var dir = i % 2 == 0 ? Vector2.left : Vector2.right;
				CharacterPointingStateUtils.SetPointAtDirection(group.groupObjects[i].pointingState, dir);
				// The direction is stored first, so these members still carry one while they point
				// at nothing.
				CharacterPointingStateUtils.SetPointAtNothing(group.groupObjects[i].pointingState);
			}
		}
	}

	#endregion
}
