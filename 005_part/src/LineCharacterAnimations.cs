/*
 * Animates line characters from their LinePressure. Each update, Sys picks the next state from the
 * current state and the pressure, using 0.001 and 0.999 as the relaxed and pressed thresholds. On
 * a state change, it restarts the sprite player with the matching clip. It then applies playback
 * for the current state: relaxed clips play only while the 1D body moves, the transition clip is
 * scrubbed by pressure, and the pressed clip keeps playing. LineCharacterAnimations only holds the
 * clips.
 */
using System.Collections.Generic;

public class LineCharacterAnimations : AutoSystemData<LineCharacterAnimations>
{
    public List<SpriteAnimation> relaxedAnimations;
    public SpriteAnimation relaxedToPressedAnimation;
    public SpriteAnimation pressedAnimation;

}

public class LineCharacterState : AutoSystemData<LineCharacterState>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<LineCharacterState, LinePressure, PhysicsBody1D, SpriteAnimationPlayer, LineCharacterAnimations>((obj, pressure, physicsBody, animPlayer, animations) =>
            {
                // Relaxed and Pressed can only be left through Transition. A jump from pressure 0
                // to 1 therefore takes two updates: Relaxed to Transition, then Transition to
                // Pressed.
                switch (obj.currentState)
                {
                    case State.Relaxed:
                        if (pressure.pressure > 0.001f)
                        {
                            obj.nextState = State.Transition;
                        }
                        break;
                    case State.Transition:
                        if (pressure.pressure < 0.001f)
                        {
                            obj.nextState = State.Relaxed;
                        }
                        else if (pressure.pressure > 0.999f)
                        {
                            obj.nextState = State.Pressed;
                        }
                        break;
                    case State.Pressed:
                        if (pressure.pressure < 0.999f)
                        {
                            obj.nextState = State.Transition;
                        }
                        break;
                    // None is only the starting state; from it the code goes straight to whichever
                    // state the pressure calls for.
                    case State.None:
                        if (pressure.pressure > 0.999f)
                        {
                            obj.nextState = State.Pressed;
                        }
                        else if (pressure.pressure > 0.001f)
                        {
                            obj.nextState = State.Transition;
                        }
                        else
                        {
                            obj.nextState = State.Relaxed;
                        }
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }

                // When no case above changed it, nextState still equals currentState from the last
                // change, so no clip restarts.
                if (obj.currentState != obj.nextState)
                {
                    switch (obj.nextState)
                    {
                        case State.Relaxed:
                            // A new random relaxed clip is chosen each time the character becomes
                            // relaxed.
                            var animClip = animations.relaxedAnimations.GetRandomItem();

                            SpriteAnimationPlayerUtils.ClearAndPlay(
                                animPlayer,
                                animClip,
                                null
                            );
                            break;
                        case State.Transition:
                            SpriteAnimationPlayerUtils.ClearAndPlay(
                                animPlayer,
                                animations.relaxedToPressedAnimation,
                                null
                            );
                            break;
                        case State.Pressed:
                            SpriteAnimationPlayerUtils.ClearAndPlay(
                                animPlayer,
                                animations.pressedAnimation,
                                null
                            );
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    obj.currentState = obj.nextState;
                }

                switch (obj.currentState)
                {
                    case State.Relaxed:
                        // The relaxed animation plays only while the body's speed exceeds 0.01 and
                        // otherwise pauses on its current frame.
                        animPlayer.isPlaying = Unity.Mathematics.math.abs(physicsBody.velocity) > 0.01f;
                        break;
                    case State.Transition:
                        // Pressure is mapped onto the frames of the current clip: with 9 frames,
                        // pressure 0.5 gives frame 4, and 0.999 rounds up to frame 8.
                        int frameId = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(0, animPlayer.currentAnim.frames.Count - 1, pressure.pressure));
                        SpriteAnimationPlayerUtils.SetFrameIdInternalWithoutAudioAndEvents(animPlayer, frameId);
                        break;
                    case State.None:
                    case State.Pressed:
                        animPlayer.isPlaying = true;
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            });
        }
    }

    public enum State
    {
        None,
        Relaxed,
        Transition,
        Pressed,
    }
    /// <summary>
    /// Starting in None makes the first update always choose a state and start its clip.
    /// </summary>
    public State currentState = State.None, nextState = State.Relaxed;
}
