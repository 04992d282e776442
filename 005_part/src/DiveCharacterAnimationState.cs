/*
 * Runs a three-state animation machine (Idle, Push, Glide) per character and queues clips on its
 * SpriteAnimationPlayer. Transitions depend on targetActive and on whether the Rigidbody2D moves
 * faster than 1 unit per second. Most transitions wait until the current clip finishes, and they
 * queue a bridging clip before the next loop. The animation set comes from the variant selected in
 * DiveCharacterAnimations.
 */
using UnityEngine;

public class DiveCharacterAnimationState : AutoSystemData<DiveCharacterAnimationState>
{
    public enum State
    {
        Idle,
        Push,
        Glide,
    }

    /// <summary>
    /// This is the state the machine is in, not the clip that is currently playing. The clip can
    /// lag behind because transitions only queue clips.
    /// </summary>
    public State currentState = State.Idle;

    /// <summary>
    /// Written each frame by DiveControlledCharacter's system, and cleared when that component is
    /// disabled.
    /// </summary>
    public bool targetActive;

    public class Sys : SimpleSystem<DiveCharacterAnimationState>
    {
        protected override void OnUpdateInstance(DiveCharacterAnimationState obj)
        {
            var animations = obj.GetComponent<DiveCharacterAnimations>();
            var animation = animations.animationsAsset.variants[animations.variant];
            var animState = obj.GetComponent<DiveCharacterAnimationState>();
            var animPlayer = obj.GetComponent<SpriteAnimationPlayer>();
            var rigidbody2D = obj.GetComponent<Rigidbody2D>();

            switch (animState.currentState)
            {
                case State.Idle:
                    if (animState.targetActive)
                    {
                        // Push may cut in during the idle boil clip, or once nothing is playing.
                        // Clear drops any queued clips so the push starts right away.
                        if (animPlayer.currentAnim == animation.idleBoilIdle || animPlayer.IsFinishedOrNotPlaying())
                        {
                            animPlayer.Clear();
                            animPlayer.AddToQueue(animation.push);
                            animState.currentState = State.Push;
                        }
                    }
                    else
                    {
                        // Without a target, a body still moving faster than 1 unit/s switches to
                        // Glide. The clip is appended after whatever is playing, not cleared.
                        if (rigidbody2D.velocity.magnitude > 1f)
                        {
                            animPlayer.AddToQueue(animation.glideBoilGlide);
                            animState.currentState = State.Glide;
                        }
                        else if (animPlayer.IsFinishedOrNotPlaying())
                        {
                            // While still, the idle boil clip is re-queued each time playback
                            // finishes, which keeps it looping.
                            animPlayer.AddToQueue(animation.idleBoilIdle);
                        }
                    }
                    break;
                case State.Push:
                    // Push always runs to completion and then goes into a glide, with a
                    // push-to-glide bridge in front.
                    if (animPlayer.IsFinishedOrNotPlaying())
                    {
                        animPlayer.AddToQueue(animation.pushToGlide);
                        animPlayer.AddToQueue(animation.glide);
                        animState.currentState = State.Glide;
                    }

                    break;
                case State.Glide:
                    if (animState.targetActive)
                    {
                        // As in Idle, an active target may interrupt the glide boil loop. Any
                        // other glide clip must finish first.
                        if (animPlayer.currentAnim == animation.glideBoilGlide || animPlayer.IsFinishedOrNotPlaying())
                        {
                            animPlayer.AddToQueue(animation.glideToPush);
                            animPlayer.AddToQueue(animation.push);
                            animState.currentState = State.Push;
                        }
                    }
                    else
                    {
                        if (animPlayer.IsFinishedOrNotPlaying())
                        {
                            // A body still drifting above 1 unit/s keeps looping the glide boil.
                            // Only below that speed does it settle back to Idle through the
                            // glide-to-idle bridge.
                            if (rigidbody2D.velocity.magnitude > 1f)
                            {
                                animPlayer.AddToQueue(animation.glideBoilGlide);
                            }
                            else
                            {
                                animPlayer.AddToQueue(animation.glideToIdle);
                                animPlayer.AddToQueue(animation.idle);
                                animState.currentState = State.Idle;
                            }
                        }
                    }
                    break;
                default:
                    // Reached only if currentState holds a value outside the three declared
                    // states.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
