/*
 * Resolves a key into localized text for each object paired with a Language. It caches the last
 * key and language so the lookup reruns only when either changes, and hasChanged is true just on
 * the update that refreshed the text.
 */
using UnityEngine;

[ExecuteAlways]
public class LocalizedText : AutoSystemData<LocalizedText>
{
    public string key;

    string initializedLang;
    string initializedKey;

    string m_localizedText;
    public string localizedText { get { return m_localizedText; } private set { m_localizedText = value; } }
    
    bool m_hasChanged;
    public bool hasChanged { get { return m_hasChanged; } private set { m_hasChanged = value; } }

    string m_realLang;
    public string realLang { get { return m_realLang; } private set { m_realLang = value; } }

    [RunInEditMode]
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<LocalizedText, Language>((obj, language) =>
            {
                obj.hasChanged = false;

                if (obj.key == obj.initializedKey && language.language == obj.initializedLang)
                {
                    return;
                }

                Localization localization = FirstInstance<Localization>.Object;
                
                obj.realLang = language.language;
                // A missing item in the requested language falls back to "en", and realLang
                // records which language was actually used.
                if(!LocalizationDataUtils.ItemExists(localization.data, obj.key, obj.realLang))
                {
                    obj.realLang = "en";
                }

                obj.initializedKey = obj.key;
                // The requested language is cached instead of realLang, so a result that fell back
                // is not recomputed on every update.
                obj.initializedLang = language.language;
                
                obj.localizedText = LocalizationDataUtils.Get(localization.data, obj.key, obj.realLang, null);
                obj.hasChanged = true;
            });
        }
    }
}
