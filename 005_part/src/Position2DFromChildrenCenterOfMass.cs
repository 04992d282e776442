/*
 * Sets the object's Position2D to the plain average of its direct children's world positions, with
 * every child weighted equally and z dropped; with no children, the previous position is kept.
 */
using UnityEngine;

public class Position2DFromChildrenCenterOfMass : AutoSystemData<Position2DFromChildrenCenterOfMass>
{
    public class Sys : SimpleSystem<Position2DFromChildrenCenterOfMass>
    {
        protected override void OnUpdateInstance(Position2DFromChildrenCenterOfMass obj)
        {
            if (obj.transform.childCount > 0)
            {
                var position2D = obj.GetComponent<Position2D>();

                var p = Vector2.zero;

                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    var child = obj.transform.GetChild(i);

                    p += (Vector2) child.transform.position;
                }

                // Children at (0,0) and (4,2) sum to (4,2), which divided by 2 gives (2,1).
                p /= obj.transform.childCount;

                position2D.position = p;
            }
        }
    }
}
