/*
 * Holds a normalized sub-rect, which defaults to the range 0 to 1 on both axes.
 */
using UnityEngine;


public class NormalizedRectangle : AutoSystemData<NormalizedRectangle>
{
    public Rect normalizedRectangle = Rect.MinMaxRect(0, 0, 1, 1);
}
