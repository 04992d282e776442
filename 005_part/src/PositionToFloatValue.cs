/*
 * Writes one coordinate of a source object's position into this object's FloatValue every update.
 * The source can be given directly or through a reference, which GetObjectOrReference resolves.
 * When no source is found, the value is left unchanged.
 */
using System;
using UnityEngine;

public class PositionToFloatValue : AutoSystemData<PositionToFloatValue>
{
    public GameObject positionSourceObject;
    public Axis axis;

    public enum Axis
    {
        X,
        Y,
        Z,
    }

    public class Sys : SimpleSystem<PositionToFloatValue>
    {
        protected override void OnUpdateInstance(PositionToFloatValue obj)
        {
            var source = GameObjectReferenceUtils.GetObjectOrReference(obj.positionSourceObject);
            if (!source)
            {
                return;
            }

            var sourceP2d = source.GetComponent<Position2D>();
            // A Position2D component on the source takes priority over its transform position.
            var position = sourceP2d ? (Vector3)sourceP2d.position : source.transform.position;
            var floatValue = obj.GetComponent<FloatValue>();
            switch (obj.axis)
            {
                case Axis.X:
                    floatValue.value = position.x;
                    break;
                case Axis.Y:
                    floatValue.value = position.y;
                    break;
                case Axis.Z:
                    floatValue.value = position.z;
                    break;
                default:
                    // Any value outside the three named axes throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
