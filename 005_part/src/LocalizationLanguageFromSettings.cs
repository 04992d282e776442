/*
 * Each update sets every Localization's current language from the saved language setting; when
 * that setting is empty, a default is picked from the system language instead.
 */
using UnityEngine;

public class LocalizationLanguageFromSettings : AutoSystemData<LocalizationLanguageFromSettings>
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach((Localization obj) =>
			{
				var lang = GameSettingsUtils.GetString(
					FirstInstance<GameSettings>.Object.language);

				if (string.IsNullOrEmpty(lang))
				{
					obj.currentLanguage = DefaultLanguagesUtils.GetDefaultLanguage(obj.defaultLanguages, Application.systemLanguage);
				}
				else
				{
					obj.currentLanguage = lang;
				}
			});
		}
	}
}
