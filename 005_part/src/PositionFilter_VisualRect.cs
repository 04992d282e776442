/*
 * Stores a rectangleObject reference for a visual-rectangle position filter.
 */
using UnityEngine;

public class PositionFilter_VisualRect : AutoSystemData<PositionFilter_VisualRect>
{
    public GameObject rectangleObject;
}
