/*
 * Runs a two-character greeting. Each character's bubble waits for a tap on its half of the
 * screen. The character tapped first repeats its greeting and becomes the target, and the other
 * one walks over twice, punches it, says its own greeting, and records the angle between them.
 * `OnUpdate` only sets up the bubbles. The coroutine `GotoAndHit` reads the target, source and
 * text that a bubble callback stores on the scene, then finishes the scene.
 */
using System;
using UnityEngine;
using System.Collections;

public class UpdatableSceneScript_HiHello : UpdatableSceneScript {
	private static readonly string talkText0 = "talk_hi";
	private static readonly string talkText1 = "talk_hello";
	private State state;
	private GameObject targetCharacterObject;
	private GameObject sourceCharacterObject;
	private string sourceTalkText;
	public GameObject groupObject;

	public override void OnUpdate(){
		base.OnUpdate();
		// The group is read every frame and must have at least two members.
		var group1 = groupObject.GetComponent<CharacterGroup>();
		var g1 = group1.groupObjects[0].gameObject;
		var g2 = group1.groupObjects[1].gameObject;
		var talkingObject1 = g1.GetComponent<TalkingObject>();
		var talkingObject2 = g2.GetComponent<TalkingObject>();
		
		switch (state){
		case State.NotStarted:
			// Character one's bubble uses the left half of the screen and character two's the
			// right half, each with a tail offset of 0.7 to the right.
			var rect1 = new Rect(0,0,.5f,1);
			var rect2 = new Rect(.5f,0,.5f,1);
			var tailOffset = Vector2.right * .7f;

			talkingObject1.bubbleScreenRect = rect1;
			talkingObject1.bubbleScreenRectOffset = tailOffset;
			// An `Input` request that finishes when tapped. Its callback ends the other
			// character's request, so only the first tap counts, then re-says the greeting as a
			// plain `Talk` whose end starts the coroutine.
			talkingObject1.newRequest = new TalkingObject.TalkRequest{
				text = talkText0, onFinished = (o) => {
					TalkingObjectUtils.StopSay(talkingObject2);
					o.newRequest = new TalkingObject.TalkRequest{text = talkText0, onFinished = (o1) => {
						// Tapping the first character makes it the target, with the second one
						// coming over and answering with "talk_hello".
						targetCharacterObject = g1;
						sourceCharacterObject = g2;
						sourceTalkText = talkText1;

						StartCoroutine(GotoAndHit(this));
					}, type = TalkingObject.TalkRequestType.Talk};
				}, type = TalkingObject.TalkRequestType.Input
			};
			talkingObject2.bubbleScreenRect = rect2;
			talkingObject2.bubbleScreenRectOffset = tailOffset;
			talkingObject2.newRequest = new TalkingObject.TalkRequest{
				text = talkText1, onFinished = (o) => {
					TalkingObjectUtils.StopSay(talkingObject1);
					o.newRequest = new TalkingObject.TalkRequest{text = talkText1, onFinished = (o1) => {
						// The mirror case: the second character is the target, and the first one
						// comes over and answers with "talk_hi".
						targetCharacterObject = g2;
						sourceCharacterObject = g1;
						sourceTalkText = talkText0;
						
						StartCoroutine(GotoAndHit(this));
					}, 
						type = TalkingObject.TalkRequestType.Talk
					};
				}, 
				type = TalkingObject.TalkRequestType.Input
			};
			// Moving to `Talking` stops this setup from running again on later frames.
			state = State.Talking;
			break;
		}
	}

	/// <summary>
	/// Moves the source to the target, pauses 1 second, moves again, pauses 0.5 seconds, and then
	/// punches. Each step waits until the source's `currentIntent` is null again before going on.
	/// </summary>
	private static IEnumerator GotoAndHit(UpdatableSceneScript_HiHello scene){
		var targetCharacter = scene.targetCharacterObject;
		var sourceCharacter = scene.sourceCharacterObject;
		var moveAction = new MoveTargetAction{targetObject = targetCharacter.gameObject};
		var sourceIntentReceiver = sourceCharacter.GetComponent<IntentReceiver>();
		sourceIntentReceiver.Do(new CharacterIntent<MoveTargetAction>{
			action = moveAction
		});

		while (sourceIntentReceiver.currentIntent != null){
			yield return null;
		}
		yield return new WaitForSeconds(1);

		sourceIntentReceiver.Do(new CharacterIntent<MoveTargetAction>{
			action = new MoveTargetAction{
				targetObject = targetCharacter.gameObject
			}
		});
		
		while (sourceIntentReceiver.currentIntent != null){
			yield return null;
		}
		yield return new WaitForSeconds(.5f);

		sourceIntentReceiver.Do(new CharacterIntent<PunchAction>{
			action = new PunchAction{
				@punchTargetObject = targetCharacter.gameObject,
				onPunch = (sourceCharacter1, action1) => {
					// A hit needs the target within 5 units of the source's visible position. It
					// puts the target into its fall-to-ground state at once, with the puncher as
					// the force source, and speeds up its sprite movement by 1.5.
					if(Vector2.Distance(action1.punchTargetObject.transform.position ,sourceCharacter1.visiblePosition) < 5f){
						var move = action1.punchTargetObject.GetComponent<SpriteAnimationMovement>();
						var fsm = action1.punchTargetObject.GetComponent<ComponentFSM>();
						fsm.GetState<CharacterStateFallToGround>().forceSourceObject = sourceCharacter1.gameObject;
						fsm.SetStateByType<CharacterStateFallToGround>();
						ComponentFSM.ChangeStateNow(fsm);
						move.offsetMultiplier = 1.5f;
						
						SoundInstanceUtils.Play(FirstInstance<CharacterManager>.Object.resources.punchHitSound, sourceCharacter1.gameObject, 1, 1);
					}
					else{
						SoundInstanceUtils.Play(FirstInstance<CharacterManager>.Object.resources.punchMissSound, sourceCharacter1.gameObject, 1, 1);
					}
				}
			}
		});
		// Waits for the target's intent as well, so its reaction to the punch has ended before
		// anyone speaks.
		while (sourceIntentReceiver.currentIntent != null || targetCharacter.GetComponent<IntentReceiver>().currentIntent != null){
			yield return null;
		}

		yield return new WaitForSeconds(1.2f);
		var sourceTalkingObject = sourceCharacter.GetComponent<TalkingObject>();
		// The answer bubble is centred on the whole screen, with no tail offset.
		sourceTalkingObject.bubbleScreenRectOffset = Vector2.zero;
		sourceTalkingObject.bubbleScreenRect = Rect.MinMaxRect(0,0,1,1);
		sourceTalkingObject.newRequest = new TalkingObject.TalkRequest(){text = scene.sourceTalkText, onFinished = null, type = TalkingObject.TalkRequestType.Talk };
		while (sourceTalkingObject.isTalking){
			yield return null;
		}
		var sceneObject = scene.GetComponent<GameSceneReference>().sceneObject;
		// The saved vector points from the source to the target.
		var dist =targetCharacter.transform.position - sourceIntentReceiver.transform.position;
		SceneState_AngleUtils.SaveAngle(sceneObject, dist);
		scene.GetComponent<FinishedState>().isFinished = true;
	}

	enum State{
		NotStarted,
		Talking
	}
}
