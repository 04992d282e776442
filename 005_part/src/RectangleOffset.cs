/*
 * Holds an offset moved onto a screen rect's center; FloatToRectangleOffset can drive it.
 */
using UnityEngine;


public class RectangleOffset : AutoSystemData<RectangleOffset>
{
    public Vector2 offset;
}
