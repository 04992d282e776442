/*
 * Applies the physical side of a pending state change. Depending on the new state, it sets the
 * spring target depth that pulls the body, gives the body an upward kick, or restarts the body. It
 * then updates collider activity for the new state. It relies on targetState still differing from
 * currentState, so it must run before SwimCharacterChangeStateSystem commits the change.
 */
using UnityEngine;

public class SwimCharacterChangeStatePhysicsSystem : SimpleSystem<SwimCharacterState>
{
    protected override void OnUpdateInstance(SwimCharacterState obj)
    {
        if (obj.targetState == obj.currentState)
        {
            return;
        }

        var physics = obj.GetComponent<SwimCharacterPhysics>();
        var colliderReferences = obj.GetComponent<SwimCharacterColliderReferences>();
        switch (obj.targetState)
        {
            case SwimCharacterState.State.Falling:
                physics.springTarget = 0;
                break;
            case SwimCharacterState.State.FallDive:
                // Negative targets lie below the surface: -2 for a fall dive and -5 for diving
                // down.
                physics.springTarget = -2;
                break;
            case SwimCharacterState.State.Swimming:
                physics.springTarget = 0;
                break;
            case SwimCharacterState.State.PrepareForDivingUp:
                var bodyState = physics.bodyState;
                // Gives the body an upward velocity of 10 and leaves the spring target unchanged,
                // so the body jumps from where it is.
                bodyState.velocity = 10f;
                physics.bodyState = bodyState;
                break;
            case SwimCharacterState.State.AppearFromDiving:
                // Restarts the body at rest at -1, the boundary between swimming and diving, and
                // then the spring pulls it up to the surface at 0.
                SwimCharacterPhysicsUtils.ResetAtPos(physics, -1);
                physics.springTarget = 0;
                break;
            case SwimCharacterState.State.StartDivingDown:
                physics.springTarget = -5;
                break;
            case SwimCharacterState.State.Diving:
                physics.springTarget = -5;
                break;
        }

        // Uses targetState because currentState is not updated until
        // SwimCharacterChangeStateSystem runs.
        SwimCharacterPhysicsUtils.SetColliderActiveState(colliderReferences, obj.targetState);
    }
}
