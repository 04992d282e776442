using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShellSettingsTests
{
    static GameSettings Settings => FirstInstance<GameSettings>.Object;

    static void Click(GameObject target) =>
        ExecuteEvents.Execute<IPointerClickHandler>(target, new PointerEventData(EventSystem.current), (h, e) => h.OnPointerClick((PointerEventData)e));

    [Fact]
    public void B1_SettingsAreReadFromPrefsAndAToggleWritesThemBack()
    {
        Shell.Start(prefs: () =>
        {
            PlayerPrefs.SetInt("exhibitionMode", 1);
            PlayerPrefs.SetInt("progress", 1);
        });
        var exhibition = Settings.exhibitionMode;
        exhibition.AddComponent<GameSettingsReadOnApplicationFocusChange>();
        Assert.True(GameSettingsUtils.GetBool(exhibition));
        Assert.Equal(1, GameSettingsUtils.GetInt(Settings.progress));
        var panel = Shell.Add("Exhibition Panel", null);
        var toggle = Shell.Add<UIToggle_Settings>(null, typeof(Toggle), typeof(ButtonClickState), typeof(UIToggleClickedEvent), typeof(ObjectActiveStateFromSetting));
        toggle.targetObject = exhibition;
        var fromSetting = toggle.GetComponent<ObjectActiveStateFromSetting>();
        (fromSetting.targetObject, fromSetting.settingObject) = (panel, exhibition);
        FrameLoop.Frame();
        Assert.True(toggle.GetComponent<Toggle>().isOn);
        Assert.True(panel.activeSelf);

        Click(toggle.gameObject);
        FrameLoop.Frames(2);
        Assert.False(GameSettingsUtils.GetBool(exhibition));
        Assert.False(toggle.GetComponent<Toggle>().isOn);
        Assert.False(panel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("exhibitionMode"));

        PlayerPrefs.SetInt("exhibitionMode", 1);
        FrameLoop.ApplicationFocus(true);
        FrameLoop.Frame();
        Assert.True(GameSettingsUtils.GetBool(exhibition));
        Assert.True(panel.activeSelf);
    }

    static LocalizationLanguageData Phrases(string text)
    {
        var phrases = ScriptableObject.CreateInstance<LocalizationLanguageData>();
        phrases.items.Add("hello", text);
        return phrases;
    }

    static GameObject Flag(string language)
    {
        var flag = Shell.Add<UIButtonSelectLanguage>(null, typeof(Button), typeof(ButtonClickState), typeof(UIButtonClickedEvent), typeof(Language), typeof(ActivateObjectForLanguage));
        flag.GetComponent<Language>().language = language;
        flag.GetComponent<ActivateObjectForLanguage>().activeObject = Shell.Add(language + " selected", flag.gameObject);
        return flag.gameObject;
    }

    [Fact]
    public void B2_LanguageComesFromTheSystemThenTheFlagAndTextsAndFontsFollow()
    {
        var systemLanguage = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.German;
        try
        {
            Shell.Start();
            var localization = FirstInstance<Localization>.Object;
            localization.defaultLanguages.defaultLanguages.Add(new DefaultLanguage { systemLanguage = SystemLanguage.German, localizationLanguage = "de" });
            localization.data.languages.Add("en", Phrases("Hello"));
            localization.data.languages.Add("de", Phrases("Hallo"));
            var fonts = FirstInstance<FontLocalization>.Object.fonts;
            fonts.defaultFont.tmProFont = ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
            var germanFont = ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
            fonts.customFonts.Add(new LocalizedFontOverride { language = "de", font = new LocalizedFont { tmProFont = germanFont } });
            var germanMaterial = new Material();
            var panel = Shell.Add("Panel", null);
            panel.AddComponent<RectTransform>();
            var text = Shell.Add<TMPro.TextMeshProUGUI>(panel, typeof(LocalizedText), typeof(Language), typeof(LanguageFromCurrent), typeof(TMPMaterialOverrides));
            text.GetComponent<LocalizedText>().key = "hello";
            text.GetComponent<TMPMaterialOverrides>().overrides.Add(new TMPMaterialOverrides.Override { font = germanFont, overrideMaterial = germanMaterial });
            var english = Flag("en");
            var german = Flag("de");
            FrameLoop.Frame();
            Assert.Equal("de", localization.currentLanguage);
            Assert.Equal(("Hallo", germanFont, germanMaterial), (text.text, text.font, text.fontSharedMaterial));
            Assert.True(german.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(english.transform.GetChild(0).gameObject.activeSelf);

            Click(english);
            FrameLoop.Frames(2);
            Assert.Equal("en", localization.currentLanguage);
            Assert.Equal("en", PlayerPrefs.GetString("language"));
            Assert.Equal(("Hello", fonts.defaultFont.tmProFont), (text.text, text.font));
            Assert.True(english.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(german.transform.GetChild(0).gameObject.activeSelf);
        }
        finally
        {
            Application.systemLanguage = systemLanguage;
        }
    }
}
