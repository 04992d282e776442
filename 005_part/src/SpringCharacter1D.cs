/*
 * Holds the one-dimensional vertical body state of a swimming character, plus helpers that read
 * and set it. The body position is a height measured from the water surface. Thresholds at +1 and
 * -1 split it into air, surface swimming and diving. ResetAtPos puts the body at rest, and
 * SetColliderActiveState switches the colliders by logical state.
 */
using JetBrains.Annotations;
using UnityEngine;

public class SwimCharacterPhysics : AutoSystemData<SwimCharacterPhysics>
{
    public float springTarget;
    public BodyState1 bodyState;
    public BodyState1 prevBodyState;
    public SpringSettings springSettings = new SpringSettings {dampingRatio = 0.8f, spring = 50f};
    public float pressure;
}

internal static class SwimCharacterPhysicsUtils
{
    public static WaterState GetWaterState(SwimCharacterPhysics swimPhysics)
    {
        // Example: position 1.5 is InAir, 0.3 is Swimming and -1.2 is Diving. Exactly 1 counts as
        // Swimming and exactly -1 as Diving.
        if (swimPhysics.bodyState.position > 1)
        {
            return WaterState.InAir;
        }
        else
        {
            if (swimPhysics.bodyState.position > -1)
            {
                return WaterState.Swimming;
            }
            else
            {
                return WaterState.Diving;
            }
        }
    }

    public static void ResetAtPos(SwimCharacterPhysics swimCharacter, float pos)
    {
        swimCharacter.bodyState = new BodyState1(pos, 0);
        // The previous state is made equal to the new one, so interpolation does not blend from
        // the old position after a reset.
        swimCharacter.prevBodyState = swimCharacter.bodyState;
    }

    public static void SetColliderActiveState(SwimCharacterColliderReferences colliderReferences, SwimCharacterState.State state)
    {
        // Colliders are on only in Swimming and FallDive. Every other state, including None, turns
        // both colliders off.
        var colliderEnabled = state == SwimCharacterState.State.Swimming || state == SwimCharacterState.State.FallDive;
        colliderReferences.physicsCollider.SetActive(colliderEnabled);
        colliderReferences.inputCollider.SetActive(colliderEnabled);
    }
}
