/*
 * Advances each swim character's state timer and chooses the next state by setting targetState,
 * which the change systems then apply. Falling ends when the body leaves the air. FallDive and the
 * two diving preparation states end after fixed times. AppearFromDiving moves to Swimming at once,
 * and Swimming, Diving and None are never left from here.
 */
using System;
using UnityEngine;

public class SwimCharacterUpdateStateSystem : SimpleSystem<SwimCharacterState>
{
    protected override void OnUpdateInstance(SwimCharacterState obj)
    {
        var swimCharacterState = obj;
        var swimCharacterPhysics = obj.GetComponent<SwimCharacterPhysics>();
        // Counts seconds since the last committed change, because SwimCharacterChangeStateSystem
        // resets the timer to 0.
        swimCharacterState.currentStateTime += Time.deltaTime;
        switch (swimCharacterState.currentState)
        {
            case SwimCharacterState.State.Falling:
            {
                var waterState = SwimCharacterPhysicsUtils.GetWaterState(swimCharacterPhysics);
                // A body position of 1 or below, which is swimming or diving depth, counts as
                // entering the water.
                if (waterState != WaterState.InAir)
                {
                    swimCharacterState.targetState = SwimCharacterState.State.FallDive;
                }

                break;
            }
            case SwimCharacterState.State.FallDive:
            {
                // After entering FallDive the body is pulled toward -2 for a little over two
                // seconds before the character returns to Swimming.
                if (swimCharacterState.currentStateTime > 2)
                {
                    swimCharacterState.targetState = SwimCharacterState.State.Swimming;
                }

                break;
            }
            case SwimCharacterState.State.AppearFromDiving:
                swimCharacterState.targetState = SwimCharacterState.State.Swimming;
                break;
            case SwimCharacterState.State.PrepareForDivingUp:
            {
                // With the next case this gives a 0.4 s wind-up after the upward kick, then 0.1 s
                // more before Diving.
                if (swimCharacterState.currentStateTime > 0.4f)
                {
                    swimCharacterState.targetState = SwimCharacterState.State.StartDivingDown;
                }

                break;
            }
            case SwimCharacterState.State.StartDivingDown:
            {
                if (swimCharacterState.currentStateTime > 0.1f)
                {
                    swimCharacterState.targetState = SwimCharacterState.State.Diving;
                }

                break;
            }
            case SwimCharacterState.State.None:
            case SwimCharacterState.State.Swimming:
            case SwimCharacterState.State.Diving:
            {
                break;
            }
            default:
                // Any state outside the enum throws.
                throw new ArgumentOutOfRangeException();
        }
    }
}
