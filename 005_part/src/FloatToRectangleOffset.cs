/*
 * Each update, copies the FloatValue of floatValueObject into one axis of this object's
 * RectangleOffset, chosen by mode. The other axis keeps its value.
 */
using System;
using UnityEngine;

/// <summary>
///  Sets offset based on FloatValue
/// </summary>
public class FloatToRectangleOffset : AutoSystemData<FloatToRectangleOffset>
{
    public GameObject floatValueObject;
    public Mode mode;
    
    public enum Mode
    {
        X,
        Y,
    }
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((FloatToRectangleOffset obj, RectangleOffset rectOffset) =>
            {
                var val = obj.floatValueObject.GetComponent<FloatValue>();

                // This is a ref into the stored Vector2, because a plain local would be a copy and
                // the write would be lost.
                ref var of = ref rectOffset.offset;
                switch (obj.mode)
                {
                    case Mode.X:
                        of.x = val.value;
                        break;
                    case Mode.Y:
                        of.y = val.value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            });
        }
    }
}
