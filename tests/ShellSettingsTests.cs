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
        ShellWorld.Start(device: () =>
        {
            PlayerPrefs.SetInt("exhibitionMode", 1);
            PlayerPrefs.SetInt("progress", 1);
        });
        var exhibition = Settings.exhibitionMode;
        exhibition.AddComponent<GameSettingsReadOnApplicationFocusChange>();
        Assert.True(GameSettingsUtils.GetBool(exhibition));
        Assert.Equal(1, GameSettingsUtils.GetInt(Settings.progress));
        var panel = ShellWorld.Add("Exhibition Panel", null);
        var toggle = ShellWorld.Add<UIToggle_Settings>(null, typeof(Toggle), typeof(ButtonClickState), typeof(UIToggleClickedEvent), typeof(ObjectActiveStateFromSetting));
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
        var flag = ShellWorld.Add<UIButtonSelectLanguage>(null, typeof(Button), typeof(ButtonClickState), typeof(UIButtonClickedEvent), typeof(Language), typeof(ActivateObjectForLanguage));
        flag.GetComponent<Language>().language = language;
        flag.GetComponent<ActivateObjectForLanguage>().activeObject = ShellWorld.Add(language + " selected", flag.gameObject);
        return flag.gameObject;
    }

    [Fact]
    public void B2_LanguageComesFromTheSystemThenTheFlagAndTextsAndFontsFollow()
    {
        var systemLanguage = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.German;
        try
        {
            ShellWorld.Start();
            var localization = FirstInstance<Localization>.Object;
            localization.defaultLanguages.defaultLanguages.Add(new DefaultLanguage { systemLanguage = SystemLanguage.German, localizationLanguage = "de" });
            localization.data.languages.Add("en", Phrases("Hello"));
            localization.data.languages.Add("de", Phrases("Hallo"));
            var fonts = FirstInstance<FontLocalization>.Object.fonts;
            fonts.defaultFont.tmProFont = ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
            var germanFont = ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
            fonts.customFonts.Add(new LocalizedFontOverride { language = "de", font = new LocalizedFont { tmProFont = germanFont } });
            var germanMaterial = new Material();
            var panel = ShellWorld.Add("Panel", null);
            panel.AddComponent<RectTransform>();
            var text = ShellWorld.Add<TMPro.TextMeshProUGUI>(panel, typeof(LocalizedText), typeof(Language), typeof(LanguageFromCurrent), typeof(TMPMaterialOverrides));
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

    [Theory]
    [InlineData(1920, 1080, 96, 20, 11.25f, 1, 1080f / 1536)]
    [InlineData(1080, 1920, 96, 11.25f, 20, 0.5625f, 1920f / 1536)]
    [InlineData(1920, 1080, 526, 1920f / 526, 1080f / 526, 1, 2 * 1080f / 1920)]
    public void B4_ScreenMetricsSetTheZoomUIScalePaddingAndButtons(int width, int height, float dpi, float inchesWide, float inchesHigh, float orientationZoom, float uiScale)
    {
        ShellWorld.Start(device: () => (Screen.width, Screen.height, Screen.dpi) = (width, height, dpi));
        var canvas = ShellWorld.Add<UICanvasScaleOutputMultiplierFromScreenSize>(null, typeof(Canvas)).GetComponent<Canvas>();
        var screenPadding = ShellWorld.Add<PaddingFromScreen>(null, typeof(PaddingComponent));
        screenPadding.paddingMultiplier = new Padding { left = 1, right = 1, top = 2, bottom = 0 };
        var pivotPadding = ShellWorld.Add<PaddingFromRectTransform>(null, typeof(RectTransform), typeof(PaddingComponent));
        var rect = pivotPadding.GetComponent<RectTransform>();
        (rect.sizeDelta, rect.pivot) = (new Vector2(100, 20), new Vector2(0.25f, 0.5f));
        var resume = ShellWorld.Add<UIEnableButtonIfSceneLoaded>(null, typeof(Button)).GetComponent<Button>();
        FrameLoop.Frame();

        var screen = FirstInstance<ScreenManager>.Object;
        Assert.Equal((inchesWide, inchesHigh, orientationZoom), (screen.physicalWidth, screen.physicalHeight, screen.orientationBasedZoom));
        Assert.Equal(uiScale, canvas.scaleFactor, 4);
        var view = FirstInstance<CameraGroup>.Object.viewport.viewRect.boundsRect.size;
        var padding = screenPadding.GetComponent<PaddingComponent>().padding;
        Assert.Equal((view.x / 2, view.x / 2, view.y, 0f), (padding.left, padding.right, padding.top, padding.bottom));
        padding = pivotPadding.GetComponent<PaddingComponent>().padding;
        Assert.Equal((25f, 75f, 10f, 10f), (padding.left, padding.right, padding.top, padding.bottom));
        Assert.True(resume.interactable);
    }

    [Theory]
    [InlineData(RuntimePlatform.WebGLPlayer, 1024, true, false, 0, 1, 256, 0)]
    [InlineData(RuntimePlatform.IPhonePlayer, 1024, false, false, 120, 0, 256, 1)]
    [InlineData(RuntimePlatform.Android, 4096, false, true, 60, 1, 256, 0)]
    [InlineData(RuntimePlatform.WindowsPlayer, 1024, false, false, 60, 1, 1024, 1)]
    public void B3_ThePlatformPicksObjectsMasksFrameRateAudioBufferAndTextures(RuntimePlatform platform, int memory, bool webObjectShown, bool plainMask, int targetFps, int vsync, int dspBuffer, int textureLimit)
    {
        var (platformBefore, memoryBefore) = (Application.platform, SystemInfo.systemMemorySize);
        try
        {
            ShellWorld.Start(device: () => (Application.platform, SystemInfo.systemMemorySize) = (platform, memory));
            var webOnly = ShellWorld.Add("Web Link", null);
            ShellWorld.Add<UIEnableObjectInPlatformsTarget>(null, typeof(UIEnableObjectInPlatformsSettings)).targetObject = webOnly;
            Object.FindObjectOfType<UIEnableObjectInPlatformsSettings>().platforms.Add(RuntimePlatform.WebGLPlayer);
            var mask = ShellWorld.Add<UIDisableSoftmaskOnPlatform>(null, typeof(SoftMasking.SoftMask), typeof(Mask), typeof(Image));
            FrameLoop.Frame();

            Assert.Equal(platform, FirstInstance<GamePlatform>.Object.platform);
            Assert.Equal(webObjectShown, webOnly.activeSelf);
            Assert.Equal((!plainMask, plainMask, plainMask), (mask.GetComponent<SoftMasking.SoftMask>().enabled, mask.GetComponent<Mask>().enabled, mask.GetComponent<Image>().enabled));
            Assert.Equal((targetFps, vsync), (Application.targetFrameRate, QualitySettings.vSyncCount));
            Assert.Equal((dspBuffer, textureLimit), (AudioSettings.GetConfiguration().dspBufferSize, QualitySettings.masterTextureLimit));
        }
        finally
        {
            (Application.platform, SystemInfo.systemMemorySize) = (platformBefore, memoryBefore);
        }
    }
}
