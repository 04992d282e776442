/*
 * Each update, rebuilds this object's Position2DList from the source object's list, with each
 * point rotated by angle and then scaled uniformly.
 */
using Unity.Mathematics;
using UnityEngine;

public class RotateAndScalePositions : AutoSystemData<RotateAndScalePositions>
{
    public GameObject positionsSourceObject;
    public float scale = 1f;
    public float angle;
    
    public class Sys : SimpleSystem<RotateAndScalePositions>
    {
        protected override void OnUpdateInstance(RotateAndScalePositions obj)
        {
            var sourcePos = obj.positionsSourceObject.GetComponent<Position2DList>();
            var source = sourcePos.positions;
            
            var destPos = obj.GetComponent<Position2DList>();
            var dest = destPos.positions;
            
            // Resizing matches the source length without clearing, and the loop then writes every
            // slot.
            dest.ResizeUninitialized(source.Length);
            for (int i = 0; i < source.Length; i++)
            {
                dest[i] = ((Vector2) mathutils.rotate(source[i], obj.angle)) * obj.scale;
            }
        }
    }
}
