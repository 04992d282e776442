/*
 * Holds a 2D velocity that other systems write and read each update.
 */
using Playables.SystemFramework;
using UnityEngine;

public class Velocity2D : AutoSystemData<Velocity2D>
{
    public Vector2 velocity;
}
