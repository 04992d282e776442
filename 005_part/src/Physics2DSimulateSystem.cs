/*
 * Steps 2D physics manually by the step length stored in PhysicsTime.dt.
 */
using UnityEngine;

public class Physics2DSimulateSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        Physics2D.Simulate(PhysicsTime.dt);
    }
}
