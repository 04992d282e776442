/*
 * Two hole layer modes for a character; Normal is the zero default.
 */
using UnityEngine;

public enum CharacterHoleLayerMode
{
    Normal,
    Masked,
}
