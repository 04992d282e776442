// Stand-in for the Unity engine (TextMesh Pro package), written for this project: UI text as plain
// data, with the style flags it is drawn with.
using UnityEngine.UI;

namespace TMPro
{
    [System.Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        LowerCase = 8,
        UpperCase = 16,
        SmallCaps = 32,
        Strikethrough = 64,
        Superscript = 128,
        Subscript = 256,
        Highlight = 512,
    }

    public class TextMeshProUGUI : Graphic
    {
        public string text;
        public FontStyles fontStyle;
    }
}
