/*
 * Serializable structs pairing a language string with a TextMeshPro font asset override.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public struct LocalizedFont
{
    public TMP_FontAsset tmProFont;
}

[Serializable]
public struct LocalizedFontOverride
{
    public string language;
    public LocalizedFont font;
}
