/*
 * Sets a fall-in-hole flag on each body of the force target's CharacterGroup from the per-body
 * weights that the hole force on the same object stored in forceWeights. Weight i is paired with
 * groupObjects[i], and the flag is true only when the weight is strictly above
 * fallInHoleEnabledThreshold.
 */
using UnityEngine;

/// <summary>
/// Auto-generated system data for FallInHoleEnabledFromForce
/// </summary>
public class FallInHoleEnabledFromForce : AutoSystemData<FallInHoleEnabledFromForce>
{
    /// <summary>
    /// The comparison is strict, so a weight of exactly 0.001 leaves the flag false.
    /// </summary>
    public float fallInHoleEnabledThreshold = 0.001f;

    public class Sys : SimpleSystem<FallInHoleEnabledFromForce>
    {
        protected override void OnUpdateInstance(FallInHoleEnabledFromForce obj)
        {
            var forceBuffer = obj.gameObject.GetComponent<ForceBufferForce_ToHole>();

            // forceWeights is allocated in the hole force's Awake, so until then there is nothing
            // to read and the system skips.
            if (forceBuffer.forceWeights.IsCreated == false)
            {
                return;
            }

            var group = obj.gameObject.GetForceTarget().GetComponent<CharacterGroup>();
            var countTotal = forceBuffer.forceWeights.Length;

            if (countTotal == 0)
            {
                return;
            }

            for (int i = 0; i < countTotal; i++)
            {
                group.groupObjects[i].stateManager.fallInHoleEnabled = forceBuffer.forceWeights[i] > obj.fallInHoleEnabledThreshold;
            }
        }
    }
}
