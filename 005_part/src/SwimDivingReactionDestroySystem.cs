/*
 * Destroys every Diving character in the target object's body group.
 */
using UnityEngine;

public class SwimDivingReactionDestroySystem : SimpleSystem<SwimDivingReactionDestroy>
{
    protected override void OnUpdateInstance(SwimDivingReactionDestroy obj)
    {
        var group = obj.targetObject.GetComponent<Rigidbody2DGroup>();
        // Walking the list from the end keeps the unvisited indices valid if destruction removes
        // bodies from the group.
        for (var charIndex = group.bodies.Count - 1; charIndex >= 0; charIndex--)
        {
            Rigidbody2D body = group.bodies[charIndex];
            var state = body.GetComponent<SwimCharacterState>();
            
            if (state.currentState == SwimCharacterState.State.Diving)
            {
                InstantiatorUtils.Destroy(body.gameObject);
            }
        }
    }
}
