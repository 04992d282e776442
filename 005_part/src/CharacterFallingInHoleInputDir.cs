/// <summary>
/// Three input directions; Direction0 and Direction1 are aliases of Up and Down.
/// </summary>
public enum CharacterFallingInHoleInputDir
{
    Up,
    Down,
    None,
    Direction0 = Up,
    Direction1 = Down,
}
