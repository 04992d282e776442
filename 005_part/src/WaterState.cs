using UnityEngine;

/// <summary>
/// Gives the three states a character can be in around water.
/// </summary>
public enum WaterState
{
    Swimming,
    InAir,
    Diving,
}
