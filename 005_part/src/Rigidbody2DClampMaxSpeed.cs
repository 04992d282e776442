/*
 * Caps each Rigidbody2D's speed at maxSpeed every frame while keeping its direction.
 */
using UnityEngine;

public class Rigidbody2DClampMaxSpeed : AutoSystemData<Rigidbody2DClampMaxSpeed>
{
    public float maxSpeed = 7f;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<Rigidbody2DClampMaxSpeed,Rigidbody2D>(
                (obj, rb2d) =>
                {
                    // For example, a velocity of length 10 with maxSpeed 7 is scaled to length 7.
                    // Slower velocities are unchanged.
                    rb2d.velocity = Vector3.ClampMagnitude(rb2d.velocity, obj.maxSpeed);
                }
            );
        }
    }
}
