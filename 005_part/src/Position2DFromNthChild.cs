using UnityEngine;

/// <summary>
/// Copies position, and velocity if present, from one chosen child.
/// </summary>
public class Position2DFromNthChild : AutoSystemData<Position2DFromNthChild>
{
    /// <summary>
    /// A negative value counts from the end. With 3 children, -1 selects index 2.
    /// </summary>
    public int followId;

    public class Sys : SimpleSystem<Position2DFromNthChild>
    {
        protected override void OnUpdateInstance(Position2DFromNthChild obj)
        {
            var viewId = obj.followId;

            if (viewId < 0)
            {
                viewId = obj.transform.childCount + viewId;
            }

            // An index out of range, or no children at all, leaves the values unchanged.
            if (viewId >= 0 && viewId < obj.transform.childCount)
            {
                var view = obj.transform.GetChild(viewId);
                var position2D = obj.GetComponent<Position2D>();
                if (position2D)
                {
                    // The conversion to Vector2 drops the child's z.
                    position2D.position = view.transform.position;
                }

                var velocity2D = obj.GetComponent<Velocity2D>();
                if (velocity2D)
                {
                    // Prefers the character state's velocity. Without it, the child must have a
                    // Rigidbody2D.
                    var rigidbodyState = view.GetComponent<CharacterPhysicsRigidbodyState>();
                    if (rigidbodyState)
                    {
                        velocity2D.velocity = rigidbodyState.currentVelocity;
                    }
                    else
                    {
                        var rigidbody = view.GetComponent<Rigidbody2D>();
                        velocity2D.velocity = rigidbody.velocity;
                    }
                }
            }
        }
    }
}
