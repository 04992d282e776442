/// <summary>
/// Specific intent – lie down.
/// </summary>
public struct LieAction
{
}
