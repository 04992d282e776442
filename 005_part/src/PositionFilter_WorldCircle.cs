/*
 * Stores one Circle value for a world-circle position filter.
 */
using UnityEngine;

public class PositionFilter_WorldCircle : AutoSystemData<PositionFilter_WorldCircle>
{
    public Circle circle;
}
