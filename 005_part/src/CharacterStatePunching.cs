/*
 * Punching state. On entry it reads the punch action from the current intent and returns to idle
 * when the target has no Punchable component. Otherwise it turns toward the target and queues a
 * stand-to-hit clip, then a hit-to-stand clip, with physics kinematic and aligned to the
 * animation.
 */
using System;
using UnityEngine;

public class CharacterStatePunching : MonoBehaviour, IState {

	private Character		character;
	private ComponentFSM	fsm;

	/// <summary>
	/// Re-read from the intent on every access; when the current intent is not a punch intent, the
	/// default PunchAction is returned.
	/// </summary>
	public PunchAction currentAction { 
		get {
			CharacterIntent<PunchAction> punchIntent = character.intentReceiver.currentIntent as CharacterIntent<PunchAction>;
			return (punchIntent == null) ? default(PunchAction) : punchIntent.action;
		}
	}

	private void Awake() {
		character = GetComponent<Character>();
		fsm = GetComponent<ComponentFSM>();
	}
	
	public void OnEnterState() {
		CharacterStateUtils.ResetForStateChange(character);
		character.animationPlayer.endMode = SpriteAnimationPlayer.EndMode.WaitForAllUnits;
		CharacterPhysicsRigidbodyStateUtils.SetIsStateKinematic(character.physicsRigidbodyState, true);
		CharacterStateUtils.MovePhysicsObjectToAnimObject(character);

		bool found = false;
		if(currentAction.punchTargetObject != null) {
			found = currentAction.punchTargetObject.GetComponent<Punchable>() != null;
		}

		// Without a punchable target, the current intent is finished, filtered to the punch intent
		// type, and idle is requested; the return skips turning and queuing clips.
		if(!found) {
			character.intentReceiver.FinishCurrentIntentFiltered<CharacterIntent<PunchAction>>();
			fsm.nextState = fsm.GetState<CharacterStateIdle>();
			return;
		}
		
		character.animationPlayerDirection.lookDirectionAngle = AnimationMathUtil.GetLookDirAngle(
			character.visiblePosition,
			currentAction.punchTargetObject.transform.position
		);
		
		SpriteAnimationPlayerUtils.Clear(character.animationPlayer);
		SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.standToHitAnims.GetRandomItem(), 0);
		SpriteAnimationPlayerUtils.AddToQueue(character.animationPlayer, FirstInstance<CharacterManager>.Object.resources.hitToStandAnims.GetRandomItem(), 0);
	}

	public void OnExitState() {
	}
}
