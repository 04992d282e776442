/*
 * Copies position and velocity from one child of the object, chosen by index, into its Position2D
 * and Velocity2D, each only if that component is present. Velocity comes from a
 * CharacterPhysicsRigidbodyState on the child when there is one, otherwise from the child's
 * Rigidbody2D.
 */
using UnityEngine;

public class Position2DFromNthChild : AutoSystemData<Position2DFromNthChild>
{
    public int followId;

    public class Sys : SimpleSystem<Position2DFromNthChild>
    {
        protected override void OnUpdateInstance(Position2DFromNthChild obj)
        {
            var childIndex = obj.followId;

            // Negative indices count from the end: with 5 children, -1 becomes 4, while -6 becomes
            // -1 and is skipped.
            if (childIndex < 0)
            {
                childIndex = obj.transform.childCount + childIndex;
            }

            // An index still out of range leaves both position and velocity unchanged for this
            // update.
            if (childIndex >= 0 && childIndex < obj.transform.childCount)
            {
                var child = obj.transform.GetChild(childIndex);
                var position2D = obj.GetComponent<Position2D>();
                if (position2D)
                {
                    position2D.position = child.transform.position;
                }

                var velocity2D = obj.GetComponent<Velocity2D>();
                if (velocity2D)
                {
                    var rigidbodyState = child.GetComponent<CharacterPhysicsRigidbodyState>();
                    if (rigidbodyState)
                    {
                        velocity2D.velocity = rigidbodyState.currentVelocity;
                    }
                    else
                    {
                        var rigidbody = child.GetComponent<Rigidbody2D>();
                        velocity2D.velocity = rigidbody.velocity;
                    }
                }
            }
        }
    }
}
