/*
 * Advances each input angle of the hole force on the same object by its matching angular velocity
 * times PhysicsTime.dt. Angle i uses angleVelocities[i], so the velocity list needs at least as
 * many entries as there are angles. Example: a velocity of 90 with dt 0.02 turns that angle by 1.8
 * degrees in one update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Auto-generated system data for ForceBufferForce_ToHoleInputVelocities
/// </summary>
public class ForceBufferForce_ToHoleInputVelocities : AutoSystemData<ForceBufferForce_ToHoleInputVelocities>
{
    public List<float> angleVelocities = new List<float>();

    public class Sys : SimpleSystem<ForceBufferForce_ToHoleInputVelocities>
    {
        protected override void OnUpdateInstance(ForceBufferForce_ToHoleInputVelocities obj)
        {
            var forceBuffer = obj.gameObject.GetComponent<ForceBufferForce_ToHole>();

            for (int i = 0; i < forceBuffer.inputAngles.Count; i++)
            {
                var angle = forceBuffer.inputAngles[i];
                angle += obj.angleVelocities[i] * PhysicsTime.dt;
                forceBuffer.inputAngles[i] = angle;
            }
        }
    }
}
