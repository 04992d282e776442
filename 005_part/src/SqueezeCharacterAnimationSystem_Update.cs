/*
 * Drives a squeeze character's state and visuals from how far its physics body has been pushed.
 * While Peeking, the body's local y picks a frame of the squeeze animation instead of letting the
 * player run. Reaching the last frame swaps the character to a SqueezePuppet representation that
 * inherits the body's velocity. The same update tunes the body's spring and drag according to
 * whether the character is the hole's main occupant and whether auto-flutsch is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SqueezeCharacterAnimationSystem_Update : SimpleSystem<SqueezeCharacter>
{
    /// <summary>
    /// Buffer reused for the puppet's colliders, so a representation switch does not allocate a new
    /// list.
    /// </summary>
    private List<Collider2D> colliders = new List<Collider2D>();
    
    protected override void OnUpdateInstance(SqueezeCharacter obj)
    {
        var states = obj;
        var animations = obj.GetComponent<SqueezeCharacterAnimations>();
        var animationPlayer = obj.GetComponent<SpriteAnimationPlayer>();
        var input = obj.GetComponent<SqueezeInput>();
        var id = obj.GetComponent<SqueezeAnimationId>();
        var rep = obj.GetComponent<CharacterRepresentation>();
        var squeeze = obj.GetComponent<SqueezeCharacter>();

        switch (states.state)
        {
            case SqueezeCharacter.State.NotStarted:
                // The new state is applied at the end of this same update, so the Peeking branch
                // first runs on the next update.
                states.nextState = SqueezeCharacter.State.Peeking;
                break;
            case SqueezeCharacter.State.Peeking:
                
                // Playback is stopped because the frame is set directly from the body position on
                // every update.
                animationPlayer.isPlaying = false;
                var squeezeAnim = animations.squeeze[id.id];
                var normalized = input.physicsSourceObject.transform.localPosition.y;
                // Local y of 1 maps to frame 0 and -1 maps to the frame count: with 20 frames, y 0
                // gives frame 10 and y -0.5 gives frame 15.
                var frameToSet = Mathf.RoundToInt(Mathf.Clamp(Mathf.Lerp(0, squeezeAnim.frames.Count, 
                    Mathf.InverseLerp(1, -1, normalized)), 
                    0, squeezeAnim.frames.Count));
                
                // isOut follows the current frame, while wasOut latches once any frame above 0 has
                // been shown; SqueezeHoleBlockedSystem_Update treats a character that was out and
                // is back in as stuck.
                states.isOut = frameToSet > 0;
                if (states.isOut)
                {
                    states.wasOut = true;
                }

                // Either the last frame or the clamped value equal to the frame count counts as
                // fully out.
                if (frameToSet >= squeezeAnim.frames.Count - 1)
                {
                    var wrapper = rep.wrapper;
                    // Velocity is read before the representation switch, so the puppet bodies
                    // continue with the same motion.
                    var vel = input.physicsSourceObject.GetComponent<Rigidbody2D>().velocity;
                    wrapper.SetRepresentation(CharacterRepresentationType.SqueezePuppet);
                    // With noCollision, every collider under the new puppet is disabled, so the
                    // puppet has no active colliders.
                    if (squeeze.noCollision)
                    {
                        wrapper.representation.GetComponentsInChildren<Collider2D>(colliders);
                        for (var colliderIndex = 0; colliderIndex < colliders.Count; colliderIndex++)
                        {
                            Collider2D col = colliders[colliderIndex];
                            col.enabled = false;
                        }
                    }
                    foreach (var rb in wrapper.representation.GetComponentsInChildren<Rigidbody2D>())
                    {
                        rb.velocity = vel;
                    }
                }
                else
                {
                    animationPlayer.ClearAndPlay(squeezeAnim, frameToSet, null);
                }

                var springJoint = input.physicsSourceObject.GetComponent<SpringJoint2D>();
                var rb2d = input.physicsSourceObject.GetComponent<Rigidbody2D>();
                // None and Next leave the body free of the spring; only the hole's main occupant
                // is pulled or released by the code below.
                switch (obj.positionInHole)
                {
                    case SqueezeCharacter.PositionInHole.None:
                    case SqueezeCharacter.PositionInHole.Next:
                        springJoint.enabled = false;
                        break;
                    case SqueezeCharacter.PositionInHole.Main:
                        // World-space y that the spring pulls toward, taken as the connected
                        // body's position plus the y of its anchor.
                        float connectedTargetY = springJoint.connectedBody.position.y + springJoint.connectedAnchor.y;
                        float currentPhysicsPos = input.physicsSourceObject.transform.position.y;
                        // isOnScreen means the target is above the body, slowFlutsch means the
                        // body is more than 4 units above the target, and wallLooming means the
                        // frame index is above 50.
                        bool isOnScreen = connectedTargetY > currentPhysicsPos;
                        bool slowFlutsch = connectedTargetY < currentPhysicsPos - 4f;
                        bool wallLooming = frameToSet > 50;
                        
                        // With auto-flutsch the spring is off and only drag acts on the body: no
                        // drag when slowFlutsch or wallLooming holds, and drag 15 otherwise.
                        if (states.autoFlutsch)
                        {
                            springJoint.enabled = false;
                            if (wallLooming || slowFlutsch)
                            {
                                rb2d.drag = 0f;
                            }
                            else
                            {
                                rb2d.drag = 15f;
                            }
                        }
                        else
                        {
                            // Without auto-flutsch the spring holds the body until wallLooming
                            // holds: it is stiff with no drag while the target is above the body,
                            // and soft with heavy drag otherwise.
                            springJoint.enabled = !wallLooming;
                            if (isOnScreen)
                            {
                                springJoint.frequency = 10f;
                                rb2d.drag = 0f;
                            }
                            else
                            {
                                springJoint.frequency = 1f;
                                rb2d.drag = 15f;
                            }
                        }
                        break;
                }
                break;
            default:
                // Any state other than NotStarted and Peeking is rejected.
                throw new ArgumentOutOfRangeException();
        }

        if (states.nextState != states.state)
        {
            states.state = states.nextState;
        }
    }
}
