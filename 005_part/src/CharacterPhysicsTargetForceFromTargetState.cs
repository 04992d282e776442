/*
 * A per-character system that, each update, turns the character's movement target into force added
 * to its physics state. In position mode a spring pulls the stored position toward the target
 * point. In velocity mode the force closes the gap between the current and target velocity. The
 * data component caches its sibling components once in Awake so the system does not look them up
 * every update.
 */
using UnityEngine;

public class CharacterPhysicsTargetForceFromTargetState : AutoSystemData<CharacterPhysicsTargetForceFromTargetState>
{
    internal CharacterPhysicsTargetState targetState;
    internal CharacterPhysicsRigidbodyState physicsRigidbodyState;
    internal CharacterMovementSettingsManager movementSettings;

    void Awake()
    {
        targetState = GetComponent<CharacterPhysicsTargetState>();
        physicsRigidbodyState = GetComponent<CharacterPhysicsRigidbodyState>();
        movementSettings = GetComponent<CharacterMovementSettingsManager>();
    }
}

public class CharacterPhysicsTargetForceSystem : SimpleSystem<CharacterPhysicsTargetForceFromTargetState>
{
    /// <summary>
    /// A damping ratio of 1 means critical damping, so the spring pulls toward the target without
    /// overshooting it.
    /// </summary>
    static SpringSettings springSettings = new SpringSettings { spring = 150.0f, dampingRatio = 1.0f };
    static float timeToReachTargetVelocity = 1.0f;

    protected override void OnUpdateInstance(CharacterPhysicsTargetForceFromTargetState obj)
    {
        CharacterPhysicsRigidbodyState physicsRigidbodyState = obj.physicsRigidbodyState;
        // Only the state kinematic flag stops the force here; the controlled kinematic flag is not
        // checked.
        if (physicsRigidbodyState.isStateKinematic)
        {
            return;
        }

        CharacterPhysicsTargetState targetState = obj.targetState;
        if (targetState.targetMode == default)
        {
            // no force if there is no target
            return;
        }

        Vector2 f = Vector2.zero;
        float dt = PhysicsTime.dt;
        if (targetState.targetMode == CharacterMovementTargetMode.Position)
        {
            Vector2 targetPosition = targetState.targetPosition;
            f = SpringUtils.GetAcceleration2(springSettings, new BodyState2 { position = physicsRigidbodyState.currentPosition, velocity = physicsRigidbodyState.currentVelocity }, targetPosition);
        }
        else if (targetState.targetMode == CharacterMovementTargetMode.Velocity)
        {
            // With timeToReachTargetVelocity 1, a target velocity of (4, 0), a current velocity of
            // (1, 0) and dt 0.02, the added force is (3, 0) / 1 / 0.02 = (150, 0).
            f += (targetState.targetVelocity - physicsRigidbodyState.currentVelocity) / timeToReachTargetVelocity / dt;
        }

        // The force is written straight into the frame's accumulator, the same way AddForce does
        // it.
        physicsRigidbodyState.wasForceAdded = true;
        physicsRigidbodyState.forceThisFrame += f;
    }
}
