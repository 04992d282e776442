/*
 * Drives a character's lie-down state inside a component state machine. On entry it queues a chain
 * of clips chosen by the previous state. The chain ends in a lie clip whose completion callback
 * pauses the player, so the pose holds. While this state is current,
 * CharacterStateLieUtils.CheckLieIntent watches the intent. Any intent other than a lie intent
 * resumes playback, sets isFinishing and queues a get-up chain. That chain either switches to
 * sitting at once or ends with OnFinishDelegate, which requests the idle state.
 */
using System;
using UnityEngine;

public class CharacterStateLie : MonoBehaviour, IState {
	private Action	OnLieDelegate;
	internal Action OnFinishDelegate;
	internal bool	isFinishing;
	/// <summary>
	/// Reset to 0 on every entry and set to 2 only when arriving from CharacterStateFallToGround.
	/// </summary>
	internal float	minLieTime;
	
	private Character			character;
	private ComponentFSM		fsm;

	/// <summary>
	/// Input collider used for the whole stay in this state: a 4 by 5 box with no offset that
	/// follows the character's rotation; OnExitState removes the override by passing null.
	/// </summary>
	static private CharacterInputColliderSettings staticInputColliderSettings = new CharacterInputColliderSettings() {
		offset = new Vector2(0f, 0f),
		size = new Vector2(4f, 5f),
		inheritRotation = true
	};
	
	private void Awake() {
		character = GetComponent<Character>();
		fsm = GetComponent<ComponentFSM>();
		// Storing the method-group delegates once lets each AddToQueue call pass an existing
		// instance rather than create a new delegate.
		OnFinishDelegate = OnFinish;
		OnLieDelegate = OnLie;
	}
	
	public void OnEnterState() {
		minLieTime = 0f;
		
		// Each branch clears the queue and chains the clips needed from the prior pose. A fall
		// goes straight to a lie clip. Sitting adds sit-to-lie first. Idle plays stand-to-sit, sit
		// and sit-to-lie first. Only the final lie clip carries the OnLie callback.
		if(fsm.previousState is CharacterStateFallToGround) {
			SpriteAnimationPlayerUtils.Clear(character.animationPlayer);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.lieAnims.GetRandomItem(), OnLieDelegate);
			minLieTime = 2f;
		}
		else if(fsm.previousState is CharacterStateSitting) {
			SpriteAnimationPlayerUtils.Clear(character.animationPlayer);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.sitLiedownLieAnims.GetRandomItem(), 0);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.lieAnims.GetRandomItem(), OnLieDelegate);
		}
		else if(fsm.previousState is CharacterStateIdle) {
			SpriteAnimationPlayerUtils.Clear(character.animationPlayer);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.standSitdownSitAnims.GetRandomItem(), 0);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.sitAnims.GetRandomItem(), 0);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.sitLiedownLieAnims.GetRandomItem(), 0);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.lieAnims.GetRandomItem(), OnLieDelegate);
		}
		else if(!(fsm.previousState is CharacterStateLie)) {
			SpriteAnimationPlayerUtils.Clear(character.animationPlayer);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.lieAnims.GetRandomItem(), OnLieDelegate);
		}
		else {
			OnLie();
		}
		// Cleared on every entry so that CheckLieIntent can start a new get-up.
		isFinishing = false;
		
		CharacterStateUtils.ResetForStateChange(character);
		// Kinematic physics, with the physics object moved onto the animation object, keeps the
		// body in place while it lies.
		CharacterPhysicsRigidbodyStateUtils.SetIsStateKinematic(character.physicsRigidbodyState, true);
		CharacterStateUtils.MovePhysicsObjectToAnimObject(character);
		
		CharacterInputObjectUtils.OverrideInputColliderSettings(character.inputObjectState, staticInputColliderSettings);
	}

	public void OnExitState() {
		CharacterInputObjectUtils.OverrideInputColliderSettings(character.inputObjectState, null);
	}
	
	/// <summary>
	/// Completion callback of the lie clip: pausing the player freezes the lying pose until
	/// CheckLieIntent sets isPlaying again. Once a get-up has started it does nothing, so the
	/// get-up chain keeps playing.
	/// </summary>
	private void OnLie() {
		if(isFinishing) {
			return;
		}
		character.animationPlayer.isPlaying = false;
	}
	
	private void OnFinish() {
		fsm.nextState = fsm.GetState<CharacterStateIdle>();
	}
}

internal static class CharacterStateLieUtils {
	/// <summary>
	/// Call this only while the animation FSM's current state is CharacterStateLie; with any other
	/// state the cast yields null, and reading isFinishing throws.
	/// </summary>
	internal static void CheckLieIntent(Character character) {
		CharacterStateLie lie = character.animationFsm.currentState as CharacterStateLie;
		if(lie.isFinishing) {
			return;
		}
		
		IIntent intent = character.intentReceiver.currentIntent;
		// A lie intent keeps the pose, and so does a null intent, so the character lies until some
		// other intent arrives.
		if(intent is CharacterIntent<LieAction>) {
			return;
		}
		if(intent != null) {
			// Resumes the playback that OnLie paused and marks the get-up as started, so later
			// calls return early.
			character.animationPlayer.isPlaying = true;
			lie.isFinishing = true;
			// A sit intent needs only the lie-to-sit clip and hands over to the sitting state
			// straight away.
			if(intent is CharacterIntent<SitAction>) {
				SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.lieSitupSitAnims.GetRandomItem(), 0);
				character.animationFsm.nextState = character.animationFsm.GetState<CharacterStateSitting>();
				return;
			}
			// Any other intent plays the full get-up: lie to sit, sit, sit to stand, then stand.
			// Only the last clip's callback requests idle.
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.lieSitupSitAnims.GetRandomItem(), 0);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.sitAnims.GetRandomItem(), 0);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.sitStandupStandAnims.GetRandomItem(), 0);
			SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.standAnims.GetRandomItem(), lie.OnFinishDelegate);
		}
	}
}
