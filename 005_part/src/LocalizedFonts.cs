/*
 * Font table for localization: a default font plus per-language overrides, looked up through
 * GetFont.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizedFonts : ScriptableObject
{
	public LocalizedFont defaultFont;
	public List<LocalizedFontOverride> customFonts = new List<LocalizedFontOverride>();
}

public static class LocalizedFontsUtils
{
	public static LocalizedFont GetFont(LocalizedFonts fonts, string language)
	{
		// Linear search in which the first override whose language matches exactly wins; with no
		// match, the default font is returned.
		for (int i = 0; i < fonts.customFonts.Count; i++)
		{
			var customFont = fonts.customFonts[i];
			if (customFont.language == language)
			{
				return customFont.font;
			}
		}

		return fonts.defaultFont;
	}
}
