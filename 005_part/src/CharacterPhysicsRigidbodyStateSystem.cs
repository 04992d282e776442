using Playables;
using UnityEngine;

/// <summary>
/// Runs simulation for the physics object state.
/// </summary>
public class CharacterPhysicsRigidbodyStateSystem : SimpleSystem<CharacterPhysicsRigidbodyState>
{
    protected override void OnUpdateInstance(CharacterPhysicsRigidbodyState obj)
    {
        float dt = PhysicsTime.dt;

        // Accumulated force is applied as force times dt with no mass term, and only once per
        // frame.
        if (obj.wasForceAdded)
        {
            obj.currentVelocity += obj.forceThisFrame * dt;
            
            // clear so they are not applied again
            obj.forceThisFrame = Vector2.zero;

            // obj is no longer sleeping
            obj.isSleeping = false;

            obj.wasForceAdded = false;
        }
        else if (obj.isControlledKinematic)
        {
            // stop velocity
            obj.lastVelocity = Vector2.zero;
            obj.currentVelocity = Vector2.zero;
        }

        // apply drag
        obj.currentVelocity *=  Mathf.Exp(-dt * obj.drag);

        // This caps velocity at maxSpeed plus what friction can remove in one step. For example,
        // with maxSpeed 2, velocity 10, maxFriction 15 and dt 0.02, the cap is 2.3. Since -v/dt
        // always points against v, the clamp reduces only its size. A dt of 0 would divide by
        // zero.
        Vector2 frictionForce = CharacterMathUtils.ClampMagnitude(-obj.currentVelocity / dt, obj.maxFrictionForce);
        float frictionMaxSpeed = obj.maxSpeed + frictionForce.magnitude * dt;
        obj.currentVelocity = CharacterMathUtils.ClampMagnitude(obj.currentVelocity, frictionMaxSpeed);

        obj.lastVelocity = obj.currentVelocity;
    }
}
