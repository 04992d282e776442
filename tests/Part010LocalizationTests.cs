/*
 * Tests localization lookups: choosing the default language from the system language, phrase
 * lookup with localized arguments, fallbacks for unknown languages and keys, LocalizedText kept
 * current by its two systems, and copies of the data assets. The shared data has English with
 * three phrases and German with only "bye", so "hello" in German exercises the fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LocalizationTests : IDisposable
{
    /// <summary>The localization systems in 005's order: UISystemsGroup.cs:80–81.</summary>
    class TextSystems : UpdateSystemGroup
    {
        public TextSystems()
        {
            AddSystem<LanguageFromCurrent.Sys>();
            AddSystem<LocalizedText.Sys>();
        }
    }

    readonly LocalizationData data = ScriptableObject.CreateInstance<LocalizationData>();
    public LocalizationTests()
    {
        FrameLoop.Reset();
        data.languages["en"] = Phrases(("hello", "Hello {0}"), ("world", "World"), ("bye", "Bye"));
        data.languages["de"] = Phrases(("bye", "Tschüss"));
    }
    /// <summary>
    /// The theory changes the system language, so it is put back to English after each test.
    /// </summary>
    public void Dispose() => Application.systemLanguage = SystemLanguage.English;
    static LocalizationLanguageData Phrases(params (string key, string text)[] items)
    {
        var language = ScriptableObject.CreateInstance<LocalizationLanguageData>();
        foreach (var (key, text) in items) language.items[key] = text;
        return language;
    }
    /// <summary>
    /// Looks for this exact warning text in the captured log.
    /// </summary>
    static bool Warned(string message) => Debug.messages.Contains((LogType.Warning, message));

    [Theory]
    [InlineData(SystemLanguage.German, "de")] // the first matching entry wins
    [InlineData(SystemLanguage.French, "en")] // unlisted: the default
    public void DefaultLanguageComesFromTheSystemLanguage(SystemLanguage system, string expected)
    {
        // German has two entries, and the later "xx" is never returned.
        var defaults = ScriptableObject.CreateInstance<DefaultLanguages>();
        defaults.defaultLanguages.Add(new DefaultLanguage { systemLanguage = SystemLanguage.German, localizationLanguage = "de" });
        defaults.defaultLanguages.Add(new DefaultLanguage { systemLanguage = SystemLanguage.German, localizationLanguage = "xx" });
        Application.systemLanguage = system;
        Assert.Equal(expected, DefaultLanguagesUtils.GetDefaultLanguage(defaults, Application.systemLanguage));
    }

    [Fact]
    public void PhraseIsLookedUpWithLocalizedArguments()
    {
        // "world" is itself a key, so its English text fills {0}. Passing false inserts the raw
        // argument instead, and with no arguments the format string comes back unformatted.
        var args = new[] { "world" };
        Assert.Equal("Hello World", LocalizationDataUtils.Get(data, "hello", "en", args));
        Assert.Equal(new[] { "World" }, args); // the caller's arguments are localized in place
        Assert.Equal("Hello world", LocalizationDataUtils.Get(data, "hello", "en", new[] { "world" }, false));
        Assert.Equal("Hello {0}", LocalizationDataUtils.Get(data, "hello", "en"));
    }

    [Fact]
    public void UnknownLanguagesAndKeysFallBackToTheKey()
    {
        // Each miss returns the key and warns which part was missing. An empty key in an unknown
        // language gives an empty string, a null language finds no item, and {0} with an empty
        // argument array throws.
        Assert.Equal("hello", LocalizationDataUtils.Get(data, "hello", "fr"));
        Assert.True(Warned("Language fr not found"));
        Assert.Equal("hello", LocalizationDataUtils.Get(data, "hello", "de"));
        Assert.True(Warned("Item hello not found"));
        Assert.Equal("", LocalizationDataUtils.Get(data, "", "xx"));
        Assert.False(LocalizationDataUtils.ItemExists(data, "bye", null));
        Assert.Throws<FormatException>(() => LocalizationDataUtils.Get(data, "hello", "en", new string[0]));
    }

    [Fact]
    public void LocalizedTextFollowsTheCurrentLanguageWithEnglishFallback()
    {
        // The current language is German, which lacks "hello", so the text falls back to English
        // and realLang records that.
        var localization = new GameObject("localization").AddComponent<Localization>();
        localization.data = data;
        localization.currentLanguage = "de";
        var text = new GameObject("text").AddComponent<LocalizedText>();
        text.gameObject.AddComponent<Language>();
        text.gameObject.AddComponent<LanguageFromCurrent>();
        text.key = "hello";
        var systems = new SystemsPool().GetOrCreateSystem<TextSystems>();
        systems.OnUpdate();
        Assert.Equal(("Hello {0}", "en", true), (text.localizedText, text.realLang, text.hasChanged));
        // Editing the phrase alone doesn't refresh the text. A new key or a new current language
        // does, and either sets hasChanged for that update.
        data.languages["en"].items["hello"] = "Hi";
        systems.OnUpdate();
        Assert.Equal(("Hello {0}", false), (text.localizedText, text.hasChanged)); // unchanged: not looked up again
        text.key = "bye";
        systems.OnUpdate();
        Assert.Equal(("Tschüss", "de", true), (text.localizedText, text.realLang, text.hasChanged));
        localization.currentLanguage = "en";
        systems.OnUpdate();
        Assert.Equal(("Bye", "en", true), (text.localizedText, text.realLang, text.hasChanged));
    }

    [Fact]
    public void DictionariesSurviveSerialization()
    {
        // Instantiating the data keeps the key order but shares the language assets. Instantiating
        // a language copies its items into a separate dictionary.
        var copy = UnityEngine.Object.Instantiate(data);
        Assert.Equal(new[] { "en", "de" }, copy.languages.Keys);
        Assert.Same(data.languages["de"], copy.languages["de"]);
        var phrases = UnityEngine.Object.Instantiate(data.languages["en"]);
        Assert.Equal(data.languages["en"].items, phrases.items);
        phrases.items["bye"] = "Cheerio";
        Assert.Equal("Bye", data.languages["en"].items["bye"]);
    }
}
