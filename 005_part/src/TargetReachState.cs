using UnityEngine;

/// <summary>
/// NoTarget is different from Reached, since it means there is no goal at all.
/// </summary>
public enum TargetReachState
{
    TryingToReach,
    Reached,
    NoTarget
}
