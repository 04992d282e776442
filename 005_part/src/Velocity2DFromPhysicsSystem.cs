/*
 * On each update, copies each Velocity2D object's Rigidbody2D velocity into it. Objects without a
 * rigidbody keep their last value.
 */
using Playables.SystemFramework;
using UnityEngine;

public class Velocity2DFromPhysicsSystem : SimpleSystem<Velocity2D>
{
    protected override void OnUpdateInstance(Velocity2D obj)
    {
        var body2D = obj.GetComponent<Rigidbody2D>();
        if (!body2D)
        {
            return;
        }
        
        obj.velocity = body2D.velocity;
    }
}
