/*
 * Offset and size for a character's input box collider, with helpers that copy them onto a
 * BoxCollider2D or read them back from one.
 */
using System;
using UnityEngine;

[Serializable] public class CharacterInputColliderSettings
{
    public Vector2 offset;
    public Vector2 size;
    /// <summary>
    /// Neither helper below reads or writes this flag.
    /// </summary>
    public bool inheritRotation;

}

internal static class CharacterInputColliderUtils
{
    public static void ApplyToCollider(CharacterInputColliderSettings characterInputColliderSettings,
        BoxCollider2D collider)
    {
        collider.offset = characterInputColliderSettings.offset;
        collider.size = characterInputColliderSettings.size;
    }

    public static void ReadFromCollider(CharacterInputColliderSettings characterInputColliderSettings,
        BoxCollider2D boxCollider2D)
    {
        characterInputColliderSettings.offset = boxCollider2D.offset;
        characterInputColliderSettings.size = boxCollider2D.size;
    }
}
