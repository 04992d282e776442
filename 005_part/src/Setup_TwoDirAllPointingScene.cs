/*
 * Points every member of a group to the left and resets each one into the pointing state, so the
 * scene starts with the whole group agreeing.
 */
using UnityEngine;

public class Setup_TwoDirAllPointingScene : AutoSystemData<Setup_TwoDirAllPointingScene> {
	public GameObject groupObject;

	#region System

	public class SetupSys : SimpleSystem<Setup_TwoDirAllPointingScene> {
		protected override void OnUpdateInstance(Setup_TwoDirAllPointingScene obj) {
			var group = obj.groupObject.GetComponent<CharacterGroup>();
			for (var i = 0; i < group.groupObjects.Count; i++){
				CharacterPointingStateUtils.SetPointAtDirection(group.groupObjects[i].pointingState, Vector2.left);
				CharacterStateUtils.ResetWithState<CharacterStatePointing>(group.groupObjects[i]);
			}
		}
	}

	#endregion
}
