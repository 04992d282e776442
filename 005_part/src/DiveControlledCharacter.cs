/*
 * Drives one selected character from pointer input. While the pointer is pressed farther than
 * minDist from the body, it sets the movement target and animation flags and makes the body
 * kinematic, with exceptions depending on the hole state. The enable handler skips the first
 * update and turns on the hole components. The disable handler clears every flag the update may
 * have set.
 */
using UnityEngine;

public class DiveControlledCharacter : AutoSystemData<DiveControlledCharacter>
{
    /// <summary>
    /// Set by the enable handler so the update skips one frame after the character gains control.
    /// </summary>
    internal bool floatingThisFrame;

    /// <summary>
    /// A press within 1.8 units of the body is ignored. This stops the character from steering at a
    /// point under itself.
    /// </summary>
    private float minDist = 1.8f;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DiveControlledCharacter,DiveCharacterMovementTarget,DiveCharacterAnimationState,SimpleHoleObjectState,SimpleHoleReference,DiveCharacterSlowdownForce,Rigidbody2D>(
                (obj, movementTarget, animationState, holeState, holeReference, slowdown, rb2d) =>
                {
                    if (obj.floatingThisFrame)
                    {
                        obj.floatingThisFrame = false;

                        return;
                    }
                    
                    var dist = Vector2.Distance(FirstInstance<InputManager>.Object.worldPos, rb2d.position);
                    
                    var createTargetPosition = FirstInstance<InputManager>.Object.IsPointerPressed && dist > obj.minDist;
                    
                    // Movement steering is suppressed while the hole state is Inside or
                    // InsideCompletely.
                    movementTarget.targetActive = createTargetPosition && holeState.state != SimpleHoleObjectState.State.Inside && holeState.state != SimpleHoleObjectState.State.InsideCompletely;
                    // The push animation plays only when the character has no hole object, or when
                    // it is fully Outside.
                    animationState.targetActive = createTargetPosition && (holeReference.holeObject == false || holeState.state == SimpleHoleObjectState.State.Outside);

                    // The body is kinematic exactly while steering, which sends
                    // DiveCharacterMovementTarget and DiveCharacterSlowdownForce down their
                    // velocity-integration branches.
                    rb2d.isKinematic = createTargetPosition;

                    if (createTargetPosition)
                    {
                        movementTarget.targetPos = FirstInstance<InputManager>.Object.worldPos;   
                    }
                }
            );
        }
    }

    public class ReactiveEnableSys : ReactiveEnableSystem<DiveControlledCharacter>
    {
        protected override void OnEnable(DiveControlledCharacter obj)
        {
            obj.floatingThisFrame = true;

            obj.GetComponent<SimpleHoleSelector>().enabled = true;
            obj.GetComponent<SimpleHoleObjectStatePrecise>().enabled = true;
        }
    }

    public class ReactiveDisableSys : ReactiveDisableSystem<DiveControlledCharacter>
    {
        protected override void OnDisable(DiveControlledCharacter obj)
        {
            // These reset the three values the update writes, so a character that loses control
            // stops pushing and returns to normal physics.
            obj.GetComponent<DiveCharacterMovementTarget>().targetActive = false;
            obj.GetComponent<DiveCharacterAnimationState>().targetActive = false;
            obj.GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }
    
}
