/*
 * Pulls a PhysicsBody1D toward targetPos. Each update it adds the spring acceleration from
 * springSettings (default spring 100, damping ratio 0.5) to the body's acceleration, so other
 * forces accumulate alongside it.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using static Unity.Mathematics.math;

public class PhysicsSpring1D : AutoSystemData<PhysicsSpring1D>
{
    public float targetPos = 0;
    public SpringSettings springSettings = new SpringSettings()
    {
        spring = 100,
        dampingRatio = 0.5f,
    };

    public class Sys : SimpleSystem<PhysicsSpring1D>
    {
        protected override void OnUpdateInstance(PhysicsSpring1D obj)
        {
            var physicsBody = obj.GetComponent<PhysicsBody1D>();

            var acceleration = SpringUtils.GetAcceleration1(obj.springSettings, new BodyState1(physicsBody.position, physicsBody.velocity), obj.targetPos, 1);

            physicsBody.acceleration += acceleration;
        }
    }
}
