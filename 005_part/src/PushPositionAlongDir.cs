/*
 * Each update, advances this object's Position2D to the list entry furthest along Direction2D,
 * never moving it backwards, then empties the list.
 */
using UnityEngine;


public class PushPositionAlongDir : AutoSystemData<PushPositionAlongDir>
{
    public GameObject positionListObject;
    
    public class Sys : SimpleSystem<PushPositionAlongDir>
    {
        protected override void OnUpdateInstance(PushPositionAlongDir obj)
        {
            var positions = obj.positionListObject.GetComponent<Position2DList>();
            var direction = obj.GetComponent<Direction2D>();
            var pos = obj.GetComponent<Position2D>();

            for (int i = 0; i < positions.positions.Length; i++)
            {
                var p = positions.positions[i];
                // With direction (1,0) and current position (2,0), entries (1,5) and (3,-1) move
                // it to (3,-1). Later entries compare against the updated position.
                if (Vector2.Dot(p, direction.direction) > Vector2.Dot(pos.position, direction.direction))
                    pos.position = p;
            }
            positions.positions.Clear();
        }
    }
}
