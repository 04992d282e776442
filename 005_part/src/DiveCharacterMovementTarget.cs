/*
 * While targetActive is set, pushes the Rigidbody2D toward targetPos with a constant-magnitude
 * force and draws a debug arrow of it.
 */
using UnityEngine;

public class DiveCharacterMovementTarget : AutoSystemData<DiveCharacterMovementTarget>
{
    public bool targetActive;
    public Vector2 targetPos;
    public float forceToTarget = 50f;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DiveCharacterMovementTarget,Rigidbody2D>(
                (obj, rb2d) =>
                {
                    if (!obj.targetActive)
                    {
                        return;
                    }

                    var toTarget = obj.targetPos - (Vector2)obj.transform.position;
                    // The direction is normalized, so the pull is forceToTarget no matter how far
                    // away the target is.
                    var force = toTarget.normalized * obj.forceToTarget;

                    // Forces do not move kinematic bodies, so the force is applied to velocity
                    // directly, scaled by the physics step. Mass is ignored on this path.
                    if (rb2d.isKinematic)
                    {
                        rb2d.velocity += force * PhysicsTime.dt;
                    }
                    else
                    {
                        rb2d.AddForce(force);
                    }

                    // The arrow is drawn at a tenth of the force's length so it stays readable.
                    DebugExtension.DebugArrow2D(obj.transform.position, force * 0.1f, Color.yellow, 0.4f);

                }
            );
        }
    }
}
