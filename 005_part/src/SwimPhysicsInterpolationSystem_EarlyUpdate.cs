/*
 * Smooths the drawn height between fixed physics steps. It blends the previous and current body
 * positions by PhysicsTime.interpolationLerp and moves the animation object locally on y only.
 */
using UnityEngine;

public class SwimPhysicsInterpolationSystem_EarlyUpdate : SimpleSystem<SwimCharacterPhysics>
{
    protected override void OnUpdateInstance(SwimCharacterPhysics obj)
    {
        var swimCharacter = obj.GetComponent<SwimCharacterPhysics>();
        var swimCharacterVisuals = obj.GetComponent<SwimCharacterAnimationTarget>();

        var interpolatedPosition = Mathf.Lerp(swimCharacter.prevBodyState.position, swimCharacter.bodyState.position,
            PhysicsTime.interpolationLerp);
        // x and z are set to zero, so the visual stays directly above or below its parent.
        swimCharacterVisuals.animationObject.transform.localPosition = new Vector3(0, interpolatedPosition, 0);
    }
}
