
/// <summary>
/// Holds the falling character's current input direction and the time of its last input.
/// </summary>
public class CharacterFallingInHoleInputSwitch : AutoSystemData<CharacterFallingInHoleInputSwitch>
{
    public float lastInputTime;

    public CharacterFallingInHoleInputDir inputDir = CharacterFallingInHoleInputDir.Down;
}
