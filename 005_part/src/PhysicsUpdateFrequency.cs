/*
 * Two physics update timings, FixedUpdate or FrameTick; FixedUpdate is the default.
 */
using UnityEngine;

public enum PhysicsUpdateFrequency
{
    FixedUpdate,
    FrameTick
}
