/*
 * Copies Unity's fixed step length and fixed-step time into PhysicsTime.
 */
using UnityEngine;

public class PrepareFixedUpdateSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        PhysicsTime.dt = Time.fixedDeltaTime;
        PhysicsTime.fixedTime = Time.fixedTime;
    }
}
