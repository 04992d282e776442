/*
 * Turns a character's velocity direction into two chained angular springs. The upper body spring
 * follows the velocity angle. The lower body spring follows the upper body's current angle, so it
 * trails behind. PhysicsSys steps both springs on the physics timestep. InterpolateSys then
 * rotates the first two sprite renderers using angles blended by the interpolation factor.
 */
using UnityEngine;

public class DiveCharacterRotationSpring : AutoSystemData<DiveCharacterRotationSpring>
{
    /// <summary>
    /// This is left at 0, so any motion above zero speed starts to stiffen the upper body spring.
    /// </summary>
    internal float minSpeedToRotate;
    internal float speedToFullRotate = 10f;
    internal float minSpring = 10f;
    
    internal SpringState1D upperBodySpring;
    internal SpringState1D lowerBodySpring;
    internal SpringSettings upperBodySpringSettings = new SpringSettings()
    {
        dampingRatio = 1f,
        spring = 1000f,
    };

    internal SpringSettings lowerBodySpringSettings = new SpringSettings()
    {
        dampingRatio = 0.5f,
        spring = 100f,
    };
    
    public class PhysicsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DiveCharacterRotationSpring, Rigidbody2D>(
                (obj, rb2d) =>
                {
                    var velocityAngle = mathutils.vectorToAngle(rb2d.velocity);

                    obj.upperBodySpring.targetPos = SpringUtils.FixTargetAngle(obj.upperBodySpring.state.position, velocityAngle);
                    obj.lowerBodySpring.targetPos = SpringUtils.FixTargetAngle(obj.lowerBodySpring.state.position, obj.upperBodySpring.state.position);

                    var upperBodySpringSettings = obj.upperBodySpringSettings;

                    // For example, speed 5 with the range 0 to 10 gives 0.5, and the spring
                    // becomes Lerp(10, 1000, 0.5) = 505. Slow bodies turn softly, and bodies at 10
                    // or above use the full stiffness.
                    var springLerp = Mathf.InverseLerp(obj.minSpeedToRotate, obj.speedToFullRotate, rb2d.velocity.magnitude);

                    upperBodySpringSettings.spring = Mathf.Lerp(obj.minSpring, upperBodySpringSettings.spring, springLerp);
                    
                    SpringUtils.Step(ref obj.upperBodySpring, upperBodySpringSettings, PhysicsTime.dt);
                    SpringUtils.Step(ref obj.lowerBodySpring, obj.lowerBodySpringSettings, PhysicsTime.dt);
                }
            );
        }
    }

    public class InterpolateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DiveCharacterRotationSpring,SpriteAnimationRendering>(
                (obj, rendering) =>
                {
                    // Renderer 0 takes the upper body angle and renderer 1 the lower body angle.
                    // Each is offset by -90 degrees relative to the spring angle.
                    rendering.renderers[0].transform.rotation = Quaternion.Euler(0,0,SpringUtils.Interpolate(obj.upperBodySpring, PhysicsTime.interpolationLerp) - 90f);
                    rendering.renderers[1].transform.rotation = Quaternion.Euler(0,0,SpringUtils.Interpolate(obj.lowerBodySpring, PhysicsTime.interpolationLerp) - 90f);
                }
            );
        }
    }
}
