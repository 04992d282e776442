/*
 * Chooses the spring target for a line opener body. Near the line's end it sets stickyReached and
 * targets the line's length. Otherwise it targets the furthest position among the line's bodies
 * that have a LineCharacterState, but no less than minDistanceFromStart.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using static Unity.Mathematics.math;

public class SpringTargetToLastCharacter : AutoSystemData<SpringTargetToLastCharacter>
{
    public bool stickyReached;
    public float stickyDistanceFromEnd = 10;
    public float minDistanceFromStart = 10;

    public class Sys : SimpleSystem<SpringTargetToLastCharacter>
    {
        protected override void OnUpdateInstance(SpringTargetToLastCharacter obj)
        {
            var opener = obj.GetComponent<LineOpener>();

            var physicsBody = obj.GetComponent<PhysicsBody1D>();

            var spring = obj.GetComponent<PhysicsSpring1D>();

            if (!opener.targetLineObject)
            {
                return;
            }

            var line = opener.targetLineObject.GetComponent<LineLength>();

            // Recomputed every update, so it clears if the body falls back. Example: length 100
            // and stickyDistanceFromEnd 10 give true above 90.
            obj.stickyReached = physicsBody.position > line.length - obj.stickyDistanceFromEnd;

            if (obj.stickyReached)
            {
                spring.targetPos = line.length;
                return;
            }

            var physBody1DGroup = opener.targetLineObject.GetComponent<PhysicsBody1DGroup>();

            var maxPos = obj.minDistanceFromStart;

            for(int i = 0; i < physBody1DGroup.objects.Count; i++)
            {
                var body = physBody1DGroup.objects[i];
                if (body.GetComponent<LineCharacterState>())
                {
                    maxPos = max(maxPos, body.GetComponent<PhysicsBody1D>().position);
                }
            }

            spring.targetPos = maxPos;
        }
    }
}
