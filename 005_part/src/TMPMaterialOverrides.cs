/*
 * Gives a TextMeshPro text the material listed for its current font, taken from a font-to-material
 * list. The system runs in edit mode too and repeats the lookup only when the font changes.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[ExecuteAlways]
public class TMPMaterialOverrides : AutoSystemData<TMPMaterialOverrides>
{
	[Serializable]
	public struct Override
	{
		public TMP_FontAsset font;
		public Material overrideMaterial;
	}

	[RunInEditMode]
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach((TMPMaterialOverrides overrides, TextMeshProUGUI text) =>
			{
				// initializedFont caches the last font handled, so the list is searched once per
				// font change; when no entry matches, the material is left as it is.
				if (overrides.initializedFont == text.font)
					return;

				for (int i = 0; i < overrides.overrides.Count; i++)
				{
					if (overrides.overrides[i].font == text.font)
					{
						text.fontSharedMaterial = overrides.overrides[i].overrideMaterial;
						break;
					}
				}

				overrides.initializedFont = text.font;
			});
		}
	}

	private TMP_FontAsset initializedFont;
	public List<Override> overrides = new List<Override>();
}
