/*
 * Sitting state. Entry makes physics kinematic and aligned with the animation. On first activation
 * it plays a sit clip directly. Otherwise, when the queue ends on a stand clip, it replaces the
 * queue with stand-to-sit and then appends a sit clip. OnFinishDelegate requests the walk/run
 * state.
 */
using System;
using UnityEngine;

public class CharacterStateSitting : MonoBehaviour, IState {
	internal Action	OnFinishDelegate;

	private Character			character;
	private ComponentFSM		fsm;

	private void Awake() {
		character = GetComponent<Character>();
		fsm = GetComponent<ComponentFSM>();
		OnFinishDelegate = OnFinish;
	}
	
	public void OnEnterState() {
		CharacterStateUtils.ResetForStateChange(character);
		CharacterPhysicsRigidbodyStateUtils.SetIsStateKinematic(character.physicsRigidbodyState, true);
		CharacterStateUtils.MovePhysicsObjectToAnimObject(character);
		
		if(fsm.previousState == null) {
			SpriteAnimationPlayerUtils.ClearAndPlay(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.sitAnims.GetRandomItem(), null);
			return;
		}
		
		// Base names are compared, so any stand variant matches. Otherwise the existing queue,
		// such as a lie-to-sit clip, is kept and the sit clip follows it.
		if(SpriteAnimationPlayerUtils.GetQueueEndAnimBaseName(character.animationPlayer) == FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem().baseName) {
			SpriteAnimationPlayerUtils.ClearAndPlay(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.standSitdownSitAnims.GetRandomItem(), null);
		}
		
		SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.sitAnims.GetRandomItem(), 0);
	}

	public void OnExitState() {
	}

	private void OnFinish() {
		fsm.nextState = fsm.GetState<CharacterStateWalkRun>();
	}
}
