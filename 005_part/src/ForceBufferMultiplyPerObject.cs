/*
 * For every object that has a ForceBuffer, multiplies force i by the PerObjectForceMultiplier on
 * body i of the force target's Rigidbody2DGroup. Bodies without that component keep their force
 * unchanged. The loop runs over the body count on the main thread, so the buffer must be at least
 * as long as the body list.
 */
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferMultiplyPerObject
/// </summary>
public class ForceBufferMultiplyPerObject: AutoSystemData<ForceBufferMultiplyPerObject>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ForceBufferMultiplyPerObject obj, ForceBuffer forceBuffer) =>
            {
                var rigidbodyGroup = obj.gameObject.GetForceTarget().GetComponent<Rigidbody2DGroup>();

                for (var i = 0; i < rigidbodyGroup.bodies.Count; i++)
                {
                    var multiplier = rigidbodyGroup.bodies[i].GetComponent<PerObjectForceMultiplier>();

                    if (multiplier != null)
                    {
                        forceBuffer.forces[i] = forceBuffer.forces[i] * multiplier.multiplier;
                    }
                }
            });
        }
    }
}
