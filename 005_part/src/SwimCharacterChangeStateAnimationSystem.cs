/*
 * When a state change is pending, picks a random sprite animation for the new state and plays it.
 * It acts only while targetState differs from currentState. It therefore has to run before
 * SwimCharacterChangeStateSystem copies the target into the current state in the same frame.
 */
using UnityEngine;

public class SwimCharacterChangeStateAnimationSystem : SimpleSystem<SwimCharacterState>
{
    protected override void OnUpdateInstance(SwimCharacterState obj)
    {
        if (obj.targetState == obj.currentState)
        {
            return;
        }

        var swimCharacterVisuals = obj.GetComponent<SwimCharacterAnimationTarget>();
        var swimAnimations = obj.GetComponent<SwimAnimations>();

        var player = swimCharacterVisuals.animationObject.GetComponent<SpriteAnimationPlayer>();
        // The player is cleared on every change. States without a case below, such as FallDive,
        // Diving and AppearFromDiving, get only this Clear call.
        SpriteAnimationPlayerUtils.Clear(player);

        switch (obj.targetState)
        {
            case SwimCharacterState.State.Falling:
                SpriteAnimationPlayerUtils.ClearAndPlay(player, swimAnimations.fallingAnims.GetRandomItem());
                break;
            case SwimCharacterState.State.Swimming:
                SpriteAnimationPlayerUtils.ClearAndPlay(player, swimAnimations.swimmingIdleAnims.GetRandomItem());
                break;
            case SwimCharacterState.State.PrepareForDivingUp:
                // PrepareForDivingUp and StartDivingDown reuse the swimming idle set.
                SpriteAnimationPlayerUtils.ClearAndPlay(player, swimAnimations.swimmingIdleAnims.GetRandomItem());
                break;
            case SwimCharacterState.State.StartDivingDown:
                SpriteAnimationPlayerUtils.ClearAndPlay(player, swimAnimations.swimmingIdleAnims.GetRandomItem());
                break;
        }
    }
}
