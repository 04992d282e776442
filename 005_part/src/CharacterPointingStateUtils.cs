/*
 * Extension and static helpers that change a character's pointing mode and compare pointing
 * directions. Mode changes all go through SendPointAtMode, which updates pointModeChangedTime only
 * when the mode actually changes. Direction checks treat two angles as the same when they differ
 * by less than one degree, with wrap-around.
 */
using UnityEngine;

static class CharacterPointingStateUtils
{
    public static bool IsPointing(this CharacterPointingState characterPointingState)
    {
        return characterPointingState.pointAtMode is not CharacterPointAtMode.NotPointing;
    }

    public static void SetPointAtTarget(this CharacterPointingState characterPointingState, GameObject targetObject)
    {
        // Setting the same target again does nothing, so the change time is not reset.
        if (characterPointingState.pointAtMode == CharacterPointAtMode.Target && characterPointingState.pointAtTarget == targetObject)
        {
            return; // no change, simply return
        }

        characterPointingState.pointAtTarget = targetObject;
        // A null target both clears the target and switches to not pointing.
        SendPointAtMode(characterPointingState, targetObject != null ? CharacterPointAtMode.Target : CharacterPointAtMode.NotPointing);
    }

    public static void SetPointAtDirection(CharacterPointingState characterPointingState, float angle)
    {
        Vector2 direction = mathutils.angleToVector(angle);
        SetPointAtDirection(characterPointingState, direction);
    }

    public static void SetPointAtDirection(this CharacterPointingState characterPointingState, Vector2 direction)
    {
        characterPointingState.pointAtDirection = direction;
        // Changing only the direction while already in direction mode keeps the old change time,
        // because the mode stays the same.
        SendPointAtMode(characterPointingState, CharacterPointAtMode.Direction);
    }

    public static void SetPointAtNothing(this CharacterPointingState characterPointingState)
    {
        SendPointAtMode(characterPointingState, CharacterPointAtMode.NotPointing);
    }

    static void SendPointAtMode(CharacterPointingState characterPointingState, CharacterPointAtMode mode)
    {
        // Returning here keeps pointModeChangedTime at the time of the last real mode change.
        if (mode == characterPointingState.pointAtMode)
        {
            return; // nothing to do
        }

        characterPointingState.pointAtMode = mode;
        characterPointingState.pointModeChangedTime = Time.time;
    }
    public static bool IsPointingAtDir(CharacterPointingState characterPointingState, Vector2 dirToCompare)
    {
        return IsPointingAtAngle(characterPointingState, mathutils.vectorToAngle(dirToCompare));
    }

    /// <summary>
    /// The stored direction is compared whatever the current mode is.
    /// </summary>
    public static bool IsPointingAtAngle(CharacterPointingState characterPointingState, float angleToCompare)
    {
        // A zero direction points nowhere, though its angle reads as 0.
        if (characterPointingState.pointAtDirection == Vector2.zero)
            return false;
        float angle = mathutils.vectorToAngle(characterPointingState.pointAtDirection);
        // Mathf.DeltaAngle wraps around, so 359.5 and 0.2 differ by 0.7 and count as the same.
        return Mathf.Abs(Mathf.DeltaAngle(angleToCompare, angle)) < 1.0f;
    }

    public static bool SharesPointingDirection(CharacterPointingState characterPointingState, Vector2? otherPointingDir)
    {
        // Any mode other than Direction counts as no direction, even if a direction is still
        // stored.
        Vector2? pointingDir = characterPointingState.pointAtMode == CharacterPointAtMode.Direction ? characterPointingState.pointAtDirection : null;
        if (pointingDir == null && otherPointingDir == null)
        {
            // Two characters that are both not pointing in a direction count as sharing one.
            return true;
        }
        else if (pointingDir == null || otherPointingDir == null)
        {
            return false;
        }

        float angle = mathutils.vectorToAngle(pointingDir.Value);
        float angleToCompare = mathutils.vectorToAngle(otherPointingDir.Value);
        return Mathf.Abs(Mathf.DeltaAngle(angle, angleToCompare)) < 1.0f;
    }
    public static CharacterPointingSideData GetSideData(this CharacterStatePointing pointingState, CharacterStatePointing.Side side)
    {
        if(side == CharacterStatePointing.Side.Left)
            return pointingState.leftSideData;
        else if(side == CharacterStatePointing.Side.Right)
            return pointingState.rightSideData;
        // Any side other than Left or Right gives null.
        return null;
    }
}
