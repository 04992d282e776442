/*
 * Drops queued sound requests that are farther from the camera than maxDistanceFromCenter.
 */
using Unity.Mathematics;
using UnityEngine;

public class SaturatedSoundDistanceFilter : AutoSystemData<SaturatedSoundDistanceFilter>
{
    public float maxDistanceFromCenter = Mathf.Infinity;
    
    public class Sys : SimpleSystem<SaturatedSoundDistanceFilter>
    {
        protected override void OnUpdateInstance(SaturatedSoundDistanceFilter obj)
        {
            var player = obj.GetComponent<SaturatedSoundPlayer>();
            // Squared distances are compared, so no square root is needed; the default Infinity
            // squares to Infinity and removes nothing.
            var maxSqrDist = obj.maxDistanceFromCenter * obj.maxDistanceFromCenter;
            // Expects requests sorted nearest first and cuts everything from the first too-far
            // request onward: a limit of 10 (100 squared) on sqrDist 4, 81, 144 and 400 keeps the
            // first two.
            for (int i = 0; i < player.requests.Count; i++)
            {
                if (player.requests[i].sqrDist > maxSqrDist)
                {
                    player.requests.RemoveRange(i, player.requests.Count - i);
                    break;
                }
            }
        }
    }
}
