/*
 * Movement target kinds: none, a position or a velocity; None is default.
 */
using UnityEngine;

public enum CharacterMovementTargetMode
{
    None,
    Position,
    Velocity,
}
