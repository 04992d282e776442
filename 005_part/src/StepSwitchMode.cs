using UnityEngine;

/// <summary>
/// Gives how the step side changes: flipped, kept or randomized.
/// </summary>
public enum StepSwitchMode
{
    Flip,
    Keep,
    Randomize,
}
