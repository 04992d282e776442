/*
 * Pushes changed localized text into UI Text and TextMeshPro components, in edit mode too.
 * TextMeshPro components also get the font for the text's language and an immediate layout
 * rebuild.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RunInEditMode]
public class LocalizedTextToUISys : UpdateSystem
{
	static LocalizedFonts fonts;

	public override void OnUpdate()
	{
		fonts = FirstInstance<FontLocalization>.Object.fonts;

		ForEach((LocalizedText obj, Text text) =>
		{
			if (!obj.hasChanged)
				return;

			text.text = obj.localizedText;
		});

		ForEach((LocalizedText obj, TextMeshProUGUI text, RectTransform tf) =>
		{
			if (!obj.hasChanged)
				return;

			var localizedFont = LocalizedFontsUtils.GetFont(fonts, obj.realLang);

			text.font = localizedFont.tmProFont;
			text.text = obj.localizedText;
			text.ForceMeshUpdate(true);

			// Rebuilds the layout of the text and of its parent so that size changes apply in the
			// same frame.
			LayoutRebuilder.ForceRebuildLayoutImmediate(tf);
			LayoutRebuilder.ForceRebuildLayoutImmediate(tf.parent as RectTransform);
		});
	}
}
