using UnityEngine;

/// <summary>
/// Gives whether a character moves towards its target or away from it.
/// </summary>
public enum TargetReachDirection
{
    Towards,
    Away
}
