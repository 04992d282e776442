/// <summary>
/// Padding from the screen, then from RectTransform; used by the setup and UI groups.
/// </summary>
public class UpdatePaddingSystemGroup : UpdateSystemGroup
{
    public UpdatePaddingSystemGroup()
    {
        AddSystem<PaddingFromScreen.Sys>();
        AddSystem<PaddingFromRectTransform.Sys>();
    }
}
