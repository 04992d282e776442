/*
 * Maps a platform SystemLanguage to a localization language code through a list of pairs, and
 * falls back to one default code when no pair matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefaultLanguages : ScriptableObject
{
    public string defaultLanguage = "en";
    public List<DefaultLanguage> defaultLanguages = new List<DefaultLanguage>();
}

[System.Serializable]
public struct DefaultLanguage
{
    public SystemLanguage systemLanguage;
    public string localizationLanguage;
}

public static class DefaultLanguagesUtils
{
    public static string GetDefaultLanguage(DefaultLanguages defaultLanguages, SystemLanguage systemLanguage)
    {
        // The list is scanned in order, so with duplicate systemLanguage entries the first one
        // wins, and an empty list returns the default.
        for (int i = 0; i < defaultLanguages.defaultLanguages.Count; i++)
        {
            DefaultLanguage defaultLanguage = defaultLanguages.defaultLanguages[i];
            if (defaultLanguage.systemLanguage == systemLanguage)
            {
                return defaultLanguage.localizationLanguage;
            }
        }
        return defaultLanguages.defaultLanguage;
    }
}
