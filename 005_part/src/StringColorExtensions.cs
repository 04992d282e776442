using UnityEngine;

public static class StringColorExtensions
{
    /// <summary>
    /// Wraps the text in a rich-text colour tag, e.g. red gives "<color=#FF0000>text</color>".
    /// </summary>
    public static string Colored(this string text, Color color)
    {
        Color32 c = color;
        return $"<color=#{c.r:X2}{c.g:X2}{c.b:X2}>{text}</color>";
    }
}
