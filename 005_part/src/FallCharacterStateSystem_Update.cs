/*
 * Runs a falling character's state machine. NotInitialized moves to Falling; Falling ends when the
 * falling body reaches position 0; Touched waits for the queued landing animations; Finished stays
 * idle. Each update first picks nextState from the current state, then runs entry actions for a
 * changed state and commits it. While falling, the shadow animation is paused and its frame is
 * scrubbed from the body's height instead of being played.
 */
using System;
using Playables.Actions;
using UnityEngine;

public class FallCharacterStateSystem_Update : SimpleSystem<FallingCharacter>
{
	protected override void OnUpdateInstance(FallingCharacter obj)
	{
		var self     = obj.GetComponent<FallingCharacter>();
		var animations = obj.GetComponent<FallingAnimations>();
		var dropSpriteAnim      = obj.GetComponent<SpriteAnimationPlayer>();
		var fallingBody     = self.fallingObject.GetComponent<PhysicsBody1D>();
		var keySpriteAnimation  = fallingBody.GetComponent<SpriteAnimationPlayer>();

		switch (self.currentState)
		{
			case FallingCharacter.State.NotInitialized:
				self.nextState = FallingCharacter.State.Falling;
				break;
			case FallingCharacter.State.Falling:

				var fallingPos = Mathf.Abs(fallingBody.position);
				// Height maps to frame: 20 or more gives frame 0, and 0 gives the last frame. With
				// 11 frames, height 10 gives InverseLerp 0.5, Lerp 5, frame 5.
				var animFrameIdx = Mathf.RoundToInt(Mathf.Lerp(0f, (dropSpriteAnim.currentAnim.frames.Count - 1), Mathf.InverseLerp(20f, 0f, fallingPos)));
				SpriteAnimationPlayerUtils.SetFrameIdInternalWithoutAudioAndEvents(dropSpriteAnim, animFrameIdx);

				if (fallingBody.position <= 0.01f)
				{
					fallingBody.position = 0;
					fallingBody.isFixed  = true;
					fallingBody.gameObject.SetActive(false);
					self.nextState = FallingCharacter.State.Touched;
				}
				break;
			case FallingCharacter.State.Touched:
				if (SpriteAnimationPlayerUtils.IsFinishedOrNotPlaying(dropSpriteAnim))
				{
					SpriteAnimationPlayerUtils.Clear(dropSpriteAnim);
					self.nextState = FallingCharacter.State.Finished;
				}
				break;
			case FallingCharacter.State.Finished:
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		if (self.nextState != self.currentState)
		{
			switch (self.nextState)
			{
				case FallingCharacter.State.Falling:
					SpriteAnimationPlayerUtils.ClearAndPlay(keySpriteAnimation, animations.fallToDropKey[self.animationId]);
					SpriteAnimationPlayerUtils.ClearAndPlay(dropSpriteAnim, animations.fallToDropShadow[self.animationId]);
					// Pausing lets the Falling branch set the shadow frame by hand.
					dropSpriteAnim.isPlaying = false;
					break;
				case FallingCharacter.State.Touched:
					dropSpriteAnim.isPlaying = true;
					SpriteAnimationPlayerUtils.Clear(dropSpriteAnim);
					// Four landing clips are queued in order; Touched leaves once the player
					// reports finished or not playing.
					SpriteAnimationPlayerUtils.AddToQueue(dropSpriteAnim, animations.drop[self.animationId]);
					SpriteAnimationPlayerUtils.AddToQueue(dropSpriteAnim, animations.dropToBounce[self.animationId]);
					SpriteAnimationPlayerUtils.AddToQueue(dropSpriteAnim, animations.bounce[self.animationId]);
					SpriteAnimationPlayerUtils.AddToQueue(dropSpriteAnim, animations.bounceToLie[self.animationId]);
					break;
				case FallingCharacter.State.NotInitialized:
				case FallingCharacter.State.Finished:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			self.currentState = self.nextState;
		}
	}
}
