/*
 * On click, stores the paired Language value in the language setting of the first GameSettings and
 * makes it the current language of the first Localization instance, so the choice is saved and
 * applied together.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;
using UnityEngine.UI;

/// <summary>
/// Systems
/// </summary>

public class UIButtonSelectLanguage : AutoSystemData<UIButtonSelectLanguage> 
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIButtonSelectLanguage, ButtonClickState, Language>(
				(UIButtonSelectLanguage obj, ButtonClickState clickState, Language lang) =>
					{
						if (!clickState.clicked)
						{
							return;
						}
						
						// Both writes use the same value, so the saved setting and the live
						// language agree after this lambda.
						GameSettingsUtils.SetString(FirstInstance<GameSettings>.Object.language, lang.language);
						FirstInstance<Localization>.Object.currentLanguage = lang.language;
					});
		}
    }
}
