/*
 * Each frame marks the currently selected dive character as floating and its movement target as
 * active, so it stays controllable. Nothing happens while no character is selected.
 */
using UnityEngine;

public class UpdatableSceneScript_KeepCharacterControlActive : UpdatableSceneScript {
	public DiveControlledCharacterSelector characterControl;

	public override void OnUpdate() {
		base.OnUpdate();
		var character = characterControl.diveCharacter;
		if(!character){
			return;
		}
		character.GetComponent<DiveControlledCharacter>().floatingThisFrame = true;
		character.GetComponent<DiveCharacterMovementTarget>().targetActive = true;
	}
}
