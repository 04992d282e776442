/*
 * For every object that has a ForceBuffer, clears force i when body i of the force target's
 * Rigidbody2DGroup has a Singer whose isSinging is false. Forces of singing bodies are left
 * untouched. The loop runs over the body count on the main thread, pairing each body with the
 * force at the same index.
 */
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferResetForceOfNotSinging
/// </summary>
public class ForceBufferResetForceOfNotSinging : AutoSystemData<ForceBufferResetForceOfNotSinging>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ForceBufferResetForceOfNotSinging obj, ForceBuffer forceBuffer) =>
            {
                var rigidbodyGroup = obj.gameObject.GetForceTarget().GetComponent<Rigidbody2DGroup>();

                for (var i = 0; i < rigidbodyGroup.bodies.Count; i++)
                {
                    var singer = rigidbodyGroup.bodies[i].GetComponent<Singer>();

                    if (singer.isSinging == false)
                    {
                        forceBuffer.forces[i] = float2.zero;
                    }
                }
            });
        }
    }
}
