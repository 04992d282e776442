using TMPro;

public static class TextMeshProUtils
{
    /// <summary>
    /// The style with Underline added or removed, the other styles kept.
    /// </summary>
    public static FontStyles SetUnderlined(FontStyles fontStyles, bool underlined)
    {
        return underlined ? fontStyles | FontStyles.Underline : fontStyles & ~FontStyles.Underline;
    }
}
