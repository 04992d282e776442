/*
 * Brings back characters in this object's body group that have been Diving longer than waitTime by
 * requesting AppearFromDiving. If a WorldRectangle is present, they first move to a random point
 * inside it; otherwise they reappear where they are.
 */
using System;
using UnityEngine;

public class SwimDivingReactionAppearRandomlySystem : SimpleSystem<SwimDivingReactionAppear>
{
    protected override void OnUpdateInstance(SwimDivingReactionAppear obj)
    {
        var group = obj.GetComponent<Rigidbody2DGroup>();
        for (var charIndex = group.bodies.Count - 1; charIndex >= 0; charIndex--)
        {
            Rigidbody2D body = group.bodies[charIndex];
            var state = body.GetComponent<SwimCharacterState>();
            
            if (state.currentState == SwimCharacterState.State.Diving &&
                state.currentStateTime > obj.waitTime)
            {
                WorldRectangle worldRectangle = obj.GetComponent<WorldRectangle>();
                if (worldRectangle)
                {
                    // Random x and y values in 0..1 are mapped into the rectangle, so (0.5, 0.5)
                    // lands on its centre.
                    Vector3 position = Rect.NormalizedToPoint(worldRectangle.rect,
                        new Vector2(UnityEngine.Random.value, UnityEngine.Random.value));
                    state.transform.position = position;
                }
                state.targetState = SwimCharacterState.State.AppearFromDiving;
            }
        }
    }
}
