using UnityEngine;

/// <summary>
/// None lets a step have no side at all.
/// </summary>
public enum StepSide
{
    None,
    Left,
    Right,
}
