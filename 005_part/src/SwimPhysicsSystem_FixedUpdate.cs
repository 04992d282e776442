/*
 * Steps each swim body's vertical motion once per physics tick. Above the surface the body falls
 * under gravity, and at or below it a spring pulls it toward springTarget. Pressure then pushes it
 * further down.
 */
using UnityEngine;

public class SwimPhysicsSystem_FixedUpdate : SimpleSystem<SwimCharacterPhysics>
{
    protected override void OnUpdateInstance(SwimCharacterPhysics obj)
    {
        var swimCharacterPhysics = obj;

        var accel = 0f;
        if (swimCharacterPhysics.bodyState.position > 0)
        {
            accel = gravity;
        }
        else
        {
            accel = SpringUtils.GetAcceleration1(swimCharacterPhysics.springSettings, swimCharacterPhysics.bodyState,
                swimCharacterPhysics.springTarget, 1);
        }

        // Example: a pressure of 0.5 subtracts 50 from the acceleration.
        accel -= swimCharacterPhysics.pressure * 100;

        // Saved before integrating so the interpolation system can blend the old and new
        // positions.
        swimCharacterPhysics.prevBodyState = swimCharacterPhysics.bodyState;
        swimCharacterPhysics.bodyState = BodySimulation.Integrate(swimCharacterPhysics.bodyState, accel,
            drag, PhysicsTime.dt);
    }

    private float drag = 0.1f;
    private float gravity = -9.81f * 4;
}
