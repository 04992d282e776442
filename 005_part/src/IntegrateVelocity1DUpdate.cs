/*
 * Each update, advances the Position1D on the same object by its Velocity1D times the frame time,
 * a simple explicit Euler step.
 */
using UnityEngine;

public class IntegrateVelocity1DUpdate : AutoSystemData<IntegrateVelocity1DUpdate>
{
    public class UpdateSys : SimpleSystem<IntegrateVelocity1DUpdate>
    {
        protected override void OnUpdateInstance(IntegrateVelocity1DUpdate obj)
        {
            var vel = obj.GetComponent<Velocity1D>();
            var pos = obj.GetComponent<Position1D>();

            pos.position += vel.velocity * Time.deltaTime;
        }
    }
}
