/*
 * While doSlowdown is on, brakes a Rigidbody2D that is faster than slowdownTargetSpeed with a
 * fixed-size force opposite to its velocity. Bodies at or below the target speed are left alone.
 */
using UnityEngine;

public class DiveCharacterSlowdownForce : AutoSystemData<DiveCharacterSlowdownForce>
{
    public bool doSlowdown;
    public float slowdownTargetSpeed = 3.5f;
    public float slowdownForce = 10f;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DiveCharacterSlowdownForce,Rigidbody2D>(
                (obj, rb2d) =>
                {
                    if (!obj.doSlowdown)
                    {
                        return;
                    }

                    var velocity = rb2d.velocity;
                    var speed = velocity.magnitude;
                    // For example, speed 5 with target 3.5 gives excess 1.5, so a brake of
                    // magnitude 10 is applied. The brake's size does not grow with the excess.
                    float excessSpeed = Mathf.Max(0, (speed - obj.slowdownTargetSpeed));

                    if (excessSpeed > 0)
                    {
                        // Speed is above slowdownTargetSpeed here, which is what lets the velocity
                        // be divided by it to get a unit direction.
                        var brakeDir = -(velocity / speed);
                        var force = brakeDir * obj.slowdownForce;

                        // Kinematic bodies ignore AddForce, so the brake is integrated into
                        // velocity by hand, as the movement target does.
                        if (rb2d.isKinematic)
                        {
                            rb2d.velocity += force * PhysicsTime.dt;
                        }
                        else
                        {
                            rb2d.AddForce(force);
                        }
                    }
                }
            );
        }
    }
}
