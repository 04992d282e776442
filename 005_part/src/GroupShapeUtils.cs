/// <summary>
/// Reports whether a character is targeting a position or a velocity. The circle and rect shape
/// systems skip such characters.
/// </summary>
public static class GroupShapeUtils
{
    public static bool IsShapePhysicsBlocked(Character character)
    {
        return character.currentTargetState.targetMode == CharacterMovementTargetMode.Position ||
               character.currentTargetState.targetMode == CharacterMovementTargetMode.Velocity;
    }
}
