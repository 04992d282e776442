using System;
using UnityEngine;

/// <summary>
/// With spring 0 there is no pull and no damping.
/// </summary>
[Serializable]
public struct SpringSettings {
    // spring strength
    public float spring;

    // spring damping ratio (0 no damping, 1 critical damping)
    public float dampingRatio;
}
