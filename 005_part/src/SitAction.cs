/// <summary>
/// Specific intent – sit down.
/// </summary>
public struct SitAction
{
}
