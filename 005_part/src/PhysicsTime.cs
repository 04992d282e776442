/*
 * Holds the physics step length and step start time, written by the preparation systems.
 */
using UnityEngine;

public static class PhysicsTime
{
    public static float dt;
    public static float fixedTime;
    
    /// <summary>
    /// Fraction of the current step that has elapsed, clamped to 0..1: fixedTime 1.0, dt 0.02 and
    /// Time.time 1.01 give 0.5.
    /// </summary>
    public static float interpolationLerp => Mathf.InverseLerp(fixedTime ,((fixedTime) + dt), Time.time);
}
