/*
 * Three character follow modes; None is zero, the default for new fields.
 */
using UnityEngine;

public enum CharacterFollowMode
{
    None,
    SlideOffsets,
    SyncWithPhysics
}
