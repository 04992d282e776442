/*
 * Talking state: entry resets the character, leaves physics non-kinematic and plays a random
 * standing boil clip; exit switches back to a random stand clip.
 */
using System;
using UnityEngine;

public class CharacterStateTalking : MonoBehaviour, IState {

	private Character				character;

	private void Awake() {
		character = GetComponent<Character>();
	}
	
	public void OnEnterState() {
		CharacterStateUtils.ResetForStateChange(character);
		CharacterPhysicsRigidbodyStateUtils.SetIsStateKinematic(character.physicsRigidbodyState, false);
		SpriteAnimationPlayerUtils.ClearAndPlay(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.standBoilAnims.GetRandomItem(), null);
	}

	public void OnExitState() {
		SpriteAnimationPlayerUtils.ClearAndPlay(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem(), null);
	}
}
