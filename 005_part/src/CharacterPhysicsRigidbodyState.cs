/*
 * Holds per-character physics values: a simulation system advances them each update, and sync
 * systems copy them to and from a rigidbody. Force is collected here until the simulation consumes
 * it. ResetToDefaults returns the movement, force and default fields to a known baseline.
 */
using Playables;
using UnityEngine;

public class CharacterPhysicsRigidbodyState : AutoSystemData<CharacterPhysicsRigidbodyState>
{
    public const float defaultDrag = 1f;
    public const float defaultMaxFrictionForce = 15f;
    public const float defaultRadius = 0.8f;
    
    // upstream from rigidbody
    internal bool isControlledKinematic;
    internal bool isStateKinematic;
    
    // internal only
    internal bool wasForceAdded;
    /// <summary>
    /// The simulation adds forceThisFrame times dt to the velocity once, then zeroes the force,
    /// clears wasForceAdded and wakes the state.
    /// </summary>
    internal Vector2 forceThisFrame;
    
    // upstream
    internal float maxSpeed;
    internal Vector2 lastVelocity;
    internal Vector2 currentVelocity;
    
    // fully upstream
    internal Vector2 currentPosition;
    
    /// <summary>
    /// Velocity is scaled by exp(-dt * drag) each step; with the default drag of 1 and a dt of
    /// 0.02, about 98% of the velocity remains.
    /// </summary>
    internal float drag;
    internal bool isSleeping;
    internal float maxFrictionForce;
    internal float randomRadiusMultiplier;
    
    // fully upstream
    internal int unityPhysicsLayer;
    internal int unityPhysicsLayerExcludeNocollision;
    internal CharacterPhysicsLayer characterPhysicsLayer;
    internal bool collisionEnabled;
    
    // ref to physics object
    internal CharacterPhysicsObject physicsObject;
    
    /// <summary>
    /// Leaves the physics layers, randomRadiusMultiplier and physicsObject unchanged; isSleeping
    /// starts as true and the layer is set to Layer1.
    /// </summary>
    public void ResetToDefaults()
    {
        // physics stuff
        isControlledKinematic = false;
        isStateKinematic = false;
        
        // state
        wasForceAdded = false;
        forceThisFrame = Vector2.zero;
        
        // movement
        maxSpeed = 0f;
        lastVelocity = Vector2.zero;
        currentVelocity = Vector2.zero;
        currentPosition = Vector2.zero;
        
        // defaults
        drag = defaultDrag;
        isSleeping = true;
        maxFrictionForce = defaultMaxFrictionForce;
        collisionEnabled = true;
        characterPhysicsLayer = CharacterPhysicsLayer.Layer1;
    }

    public override string ToString()
    {
        return
            $"{nameof(isControlledKinematic)}: {isControlledKinematic}\n" +
            $"{nameof(isStateKinematic)}: {isStateKinematic}\n" +
            $"{nameof(wasForceAdded)}: {wasForceAdded}\n" +
            $"{nameof(forceThisFrame)}: {forceThisFrame}\n" +
            $"{nameof(maxSpeed)}: {maxSpeed}\n" +
            $"{nameof(lastVelocity)}: {lastVelocity}\n" +
            $"{nameof(currentVelocity)}: {currentVelocity}\n" +
            $"{nameof(currentPosition)}: {currentPosition}\n" +
            $"{nameof(drag)}: {drag}\n" +
            $"{nameof(isSleeping)}: {isSleeping}\n" +
            $"{nameof(maxFrictionForce)}: {maxFrictionForce}\n" +
            $"{nameof(randomRadiusMultiplier)}: {randomRadiusMultiplier}\n" +
            $"{nameof(collisionEnabled)}: {collisionEnabled}\n";
    }
}
