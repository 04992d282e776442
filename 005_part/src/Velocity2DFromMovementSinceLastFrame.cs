/*
 * Estimates a velocity from how far the object moved since the last update. It prefers a
 * Position2D and otherwise uses the transform, divides the displacement by Time.deltaTime, scales
 * it by multiplier and stores the result in the object's Velocity2D. A move of 0.1 over 0.02 with
 * multiplier 1 gives 5.
 */
using Playables.SystemFramework;
using UnityEngine;

public class Velocity2DFromMovementSinceLastFrame : AutoSystemData<Velocity2DFromMovementSinceLastFrame>
{
    public class Sys : SimpleSystem<Velocity2DFromMovementSinceLastFrame>
    {
        protected override void OnUpdateInstance(Velocity2DFromMovementSinceLastFrame obj)
        {
            var    curVelocity = obj.GetComponent<Velocity2D>();

            var    curPosition = obj.GetComponent<Position2D>();
            var    currentPos = curPosition ? curPosition.position : (Vector2)obj.transform.position;

            // The previous position is stored after the velocity is computed, so each update
            // measures only the most recent step.
            curVelocity.velocity = (currentPos - obj.lastFramePos  ) / Time.deltaTime * obj.multiplier;
            obj.lastFramePos     = currentPos;
        }
    }
    
    /// <summary>
    /// Starts at the origin, so the first update measures the displacement from (0, 0).
    /// </summary>
    private Vector2 lastFramePos = Vector2.zero;
    public float   multiplier   = 1.0f;
}
