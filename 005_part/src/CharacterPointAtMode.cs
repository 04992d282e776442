/*
 * Pointing modes; None is an alias of NotPointing, so both equal zero.
 */
using UnityEngine;

public enum CharacterPointAtMode
{
    NotPointing,
    Direction,
    Target,
    None = NotPointing,
}
