/*
 * Holds one language's key-to-text map, persisted through SerializedDict, plus a glyph array that
 * Unity serialization does not keep because its field is private and unmarked.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LocalizationLanguageData : ScriptableObject
{
    char[] m_glyphs;
    public char[] glyphs { get { return m_glyphs; } set { m_glyphs = value; } }

    [System.Serializable]
    class Dict : SerializedDict<string, string> { };

    public Dictionary<string, string> items
    {
        get { return itemsSerialized.dictionary; }
        set { itemsSerialized.dictionary = value; }
    }

    [SerializeField]
    Dict itemsSerialized = new Dict();
}
