/*
 * Sets the physics step length to the frame tick length and leaves fixedTime unchanged.
 */
using UnityEngine;

public class PrepareFrameTickPhysicsSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        PhysicsTime.dt = FirstInstance<FrameTickManager>.Object.tickDeltaTime;
    }
}
