/*
 * Holds the offset that Position2DGeneratorUtils adds to generated positions after scaling.
 */
using UnityEngine;


public class PositionGeneratorOutputOffset : AutoSystemData<PositionGeneratorOutputOffset>
{
    public Vector2 offset = Vector2.zero;
}
