// Stand-in for the TextMeshPro package (TMPro), written for this project: text graphics and font
// assets are plain data; nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public string text;
        public TMP_FontAsset font;
        public Material fontSharedMaterial;
        public FontStyles fontStyle;
        public Color faceColor = Color.white;
        public Color outlineColor = Color.black;

        /// <summary>How many times the mesh was forced to update.</summary>
        public int meshUpdateCount { get; private set; }

        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) => meshUpdateCount++;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }

    [System.Flags]
    public enum FontStyles
    {
        Normal = 0,
        Underline = 4,
    }
}
