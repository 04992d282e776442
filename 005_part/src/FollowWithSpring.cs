/*
 * Each update pulls the object toward its follow target by adding a spring acceleration to its
 * Acceleration2D.
 */
using UnityEngine;

public class FollowWithSpring : AutoSystemData<FollowWithSpring>
{
  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      UpdateSystem.ForEach<FollowWithSpring, FollowTarget, SpringSettingsComponent, Velocity2D, Acceleration2D>((obj, followTarget, springSettings, velocity, acceleration) =>
      {
        if (!followTarget.doFollow) return;
        // Aims ahead along the target velocity: velocity (2,0) with extrapolation 1 moves the aim
        // point 2 units along x.
        var dampedTarget = followTarget.targetPosition + followTarget.targetVelocity * obj.extrapolation;
        var objBodyState = new BodyState2(obj.transform.position, velocity.velocity);
        acceleration.acceleration += SpringUtils.GetAcceleration2(springSettings.springSettings, objBodyState, dampedTarget, 1);
      });
    }
  }
  public float extrapolation = 1;
}
