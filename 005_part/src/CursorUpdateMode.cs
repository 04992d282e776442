/// <summary>
/// Five cursor update modes; Auto is zero, the default for new fields.
/// </summary>
public enum CursorUpdateMode
{
    Auto,
    Manual,
    HandCursor,
    NormalCursor,
    AutoTouchedObjects
}
