/*
 * Stores localized strings by language code and item key. Get checks the language first and then
 * the item, and if either is missing it logs a warning and returns the key itself. Both dictionary
 * levels persist through SerializedDict.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationData : ScriptableObject
{
    [System.Serializable]
    class Dict : SerializedDict<string, LocalizationLanguageData> { };

    public Dictionary<string, LocalizationLanguageData> languages
    {
        get { return languagesSerialized.dictionary; }
        set { languagesSerialized.dictionary = value; }
    }

    [SerializeField]
    Dict languagesSerialized = new Dict();
}

public static class LocalizationDataUtils
{
    public static bool LanguageExists(LocalizationData localizationData, string language)
    {
        // Null or empty codes are rejected before the dictionary lookup, which would throw on a
        // null key.
        return !string.IsNullOrEmpty(language) && localizationData.languages.ContainsKey(language);
    }

    public static bool ItemExists(LocalizationData localizationData, string item, string language)
    {
        if(!LanguageExists(localizationData, language)) return false;
        return localizationData.languages[language].items.ContainsKey(item);
    }

    public static string Get(LocalizationData localizationData, string item, string lang, string[] args = null, bool localizeArgs = true)
    {
        // Null or empty keys are returned unchanged without a warning.
        if(string.IsNullOrEmpty(item)) return item;

        if(!LanguageExists(localizationData, lang))
        {
            Debug.LogWarning("Language " + lang + " not found");
            return item;
        }

        if(!ItemExists(localizationData, item, lang))
        {
            Debug.LogWarning("Item " + item + " not found");
            return item;
        }
        
        string val = localizationData.languages[lang].items[item];
        if(args != null) 
        {
            if(localizeArgs)
            {
                // Arguments are translated in place, which modifies the caller's array, and they
                // get no args of their own. For example, args {"yes"} with "yes" mapped to "Ja"
                // become {"Ja"} before string.Format.
                for(int j=0; j<args.Length; j++) args[j] = Get(localizationData, args[j], lang, null);
            }
            val = string.Format(val, args);
        }
        
        return val;
    }

}
