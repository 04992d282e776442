/*
 * Holds the per-axis factor that Position2DGeneratorUtils multiplies generated positions by.
 */
using UnityEngine;


public class PositionGeneratorOutputScale : AutoSystemData<PositionGeneratorOutputScale>
{
    public Vector2 scale = Vector2.one;
}
