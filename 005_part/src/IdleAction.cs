/// <summary>
/// Specific intent – stand idle, getting up first when lying.
/// </summary>
public struct IdleAction
{
}
