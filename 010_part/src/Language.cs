/*
 * Holds a language code per object, and LanguageFromCurrent's system copies the Localization's
 * currentLanguage into each paired Language on every update.
 */
using UnityEngine;

public class Language : AutoSystemData<Language>
{
    public string language;
}

public class LanguageFromCurrent : AutoSystemData<LanguageFromCurrent>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<LanguageFromCurrent, Language>((_, lang) =>
            {
                lang.language = FirstInstance<Localization>.Object.currentLanguage;
            });
        }
    }
}
