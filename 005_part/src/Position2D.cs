/*
 * Holds a 2D position that the systems here read, write and copy.
 */
using UnityEngine;

public class Position2D : AutoSystemData<Position2D>
{
    public Vector2 position;
}
