/*
 * Holds the language defaults, the localization data asset, and the current language code that
 * LanguageFromCurrent reads.
 */
using UnityEngine;

[ExecuteAlways]
public class Localization : AutoSystemData<Localization>
{
    public DefaultLanguages defaultLanguages;
    public LocalizationData data;

    string m_currentLanguage;
    public string currentLanguage { get { return m_currentLanguage; } set { m_currentLanguage = value; } }
}
