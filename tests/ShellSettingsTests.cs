/*
 * Drives the game shell through its settings, localization, screen, platform, cursor and location
 * features, and checks what each feature sets on the engine's global state. Each test starts a
 * fresh shell. The device callback prepares prefs and engine values before the shell reads them,
 * and the level1 and baseScene callbacks add scene objects. The test then adds the components
 * under test, plays frames with FrameLoop and asserts. Application.systemLanguage,
 * Application.platform, SystemInfo.systemMemorySize and Application.isEditor are static engine
 * values, so tests that change them save the old value first and restore it in a finally block,
 * which keeps later tests unaffected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShellSettingsTests
{
    /// <summary>
    /// Expression-bodied, so each use performs the lookup anew rather than keeping the value from a
    /// first call.
    /// </summary>
    static GameSettings Settings => FirstInstance<GameSettings>.Object;

    /// <summary>
    /// Sends a pointer click straight to the target's IPointerClickHandler components through
    /// ExecuteEvents, with no raycast and no mouse position, so the target needs no screen rect or
    /// canvas. The event data is cast back because Execute hands it over as BaseEventData.
    /// </summary>
    static void Click(GameObject target) =>
        ExecuteEvents.Execute<IPointerClickHandler>(target, new PointerEventData(EventSystem.current), (h, e) => h.OnPointerClick((PointerEventData)e));

    [Fact]
    public void SettingsAreReadFromPrefsAndAToggleWritesThemBack()
    {
        // The device callback writes both prefs before the shell starts. The asserts just after
        // Start expect both values already loaded, with exhibitionMode 1 read as true.
        Shell.Start(device: () =>
        {
            PlayerPrefs.SetInt("exhibitionMode", 1);
            PlayerPrefs.SetInt("progress", 1);
        });
        var exhibition = Settings.exhibitionMode;
        // Gives the exhibition setting the focus-change reader that lets the ApplicationFocus call
        // further down re-read the pref.
        exhibition.AddComponent<GameSettingsReadOnApplicationFocusChange>();
        Assert.True(GameSettingsUtils.GetBool(exhibition));
        Assert.Equal(1, GameSettingsUtils.GetInt(Settings.progress));
        var panel = Shell.Add("Exhibition Panel", null);
        // A settings toggle whose Toggle shows the setting and whose ObjectActiveStateFromSetting
        // switches the panel from the same setting. Both are wired to the exhibition object on the
        // next lines.
        var toggle = Shell.Add<UIToggle_Settings>(null, typeof(Toggle), typeof(ButtonClickState), typeof(UIToggleClickedEvent), typeof(ObjectActiveStateFromSetting));
        toggle.targetObject = exhibition;
        var fromSetting = toggle.GetComponent<ObjectActiveStateFromSetting>();
        (fromSetting.targetObject, fromSetting.settingObject) = (panel, exhibition);
        // One frame lets the toggle and the panel take up the stored true value.
        FrameLoop.Frame();
        Assert.True(toggle.GetComponent<Toggle>().isOn);
        Assert.True(panel.activeSelf);

        // The click flips the setting to false. Two frames then carry the change to the toggle,
        // the panel and the saved pref, which must read 0.
        Click(toggle.gameObject);
        FrameLoop.Frames(2);
        Assert.False(GameSettingsUtils.GetBool(exhibition));
        Assert.False(toggle.GetComponent<Toggle>().isOn);
        Assert.False(panel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("exhibitionMode"));

        // Changing the pref alone does not touch the setting. Only the focus event, through the
        // reader added above, reads the 1 back and turns the panel on again.
        PlayerPrefs.SetInt("exhibitionMode", 1);
        FrameLoop.ApplicationFocus(true);
        FrameLoop.Frame();
        Assert.True(GameSettingsUtils.GetBool(exhibition));
        Assert.True(panel.activeSelf);
    }

    /// <summary>
    /// Builds a phrase table holding only the key "hello", so the languages differ just in that one
    /// text.
    /// </summary>
    static LocalizationLanguageData Phrases(string text)
    {
        var phrases = ScriptableObject.CreateInstance<LocalizationLanguageData>();
        phrases.items.Add("hello", text);
        return phrases;
    }

    /// <summary>
    /// Makes a language button whose child "&lt;language&gt; selected" object is shown only while
    /// that language is current. The asserts reach that child with GetChild(0), so it must stay the
    /// flag's first child.
    /// </summary>
    static GameObject Flag(string language)
    {
        var flag = Shell.Add<UIButtonSelectLanguage>(null, typeof(Button), typeof(ButtonClickState), typeof(UIButtonClickedEvent), typeof(Language), typeof(ActivateObjectForLanguage));
        flag.GetComponent<Language>().language = language;
        flag.GetComponent<ActivateObjectForLanguage>().activeObject = Shell.Add(language + " selected", flag.gameObject);
        return flag.gameObject;
    }

    [Fact]
    public void LanguageComesFromTheSystemThenTheFlagAndTextsAndFontsFollow()
    {
        // The system language is a static engine value, so it is saved here and restored in the
        // finally block.
        var systemLanguage = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.German;
        try
        {
            Shell.Start();
            var localization = FirstInstance<Localization>.Object;
            // Maps a German system to "de". Compare the French row of the saved-language theory
            // further down, where no mapping exists and English is chosen.
            localization.defaultLanguages.defaultLanguages.Add(new DefaultLanguage { systemLanguage = SystemLanguage.German, localizationLanguage = "de" });
            localization.data.languages.Add("en", Phrases("Hello"));
            localization.data.languages.Add("de", Phrases("Hallo"));
            var fonts = FirstInstance<FontLocalization>.Object.fonts;
            fonts.defaultFont.tmProFont = ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
            var germanFont = ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
            // German gets its own font asset while every other language keeps the default one,
            // which the English assert checks after the click.
            fonts.customFonts.Add(new LocalizedFontOverride { language = "de", font = new LocalizedFont { tmProFont = germanFont } });
            var germanMaterial = new Material();
            var panel = Shell.Add("Panel", null);
            panel.AddComponent<RectTransform>();
            var text = Shell.Add<TMPro.TextMeshProUGUI>(panel, typeof(LocalizedText), typeof(Language), typeof(LanguageFromCurrent), typeof(TMPMaterialOverrides));
            text.GetComponent<LocalizedText>().key = "hello";
            // Pairs the German font with a material, so the text is expected to carry
            // germanMaterial while that font is in use.
            text.GetComponent<TMPMaterialOverrides>().overrides.Add(new TMPMaterialOverrides.Override { font = germanFont, overrideMaterial = germanMaterial });
            var english = Flag("en");
            var german = Flag("de");
            FrameLoop.Frame();
            Assert.Equal("de", localization.currentLanguage);
            Assert.Equal(("Hallo", germanFont, germanMaterial), (text.text, text.font, text.fontSharedMaterial));
            Assert.True(german.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(english.transform.GetChild(0).gameObject.activeSelf);

            // Choosing English is expected to change the current language, write "en" under the
            // "language" pref, and swap both the text and the font back to the defaults.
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

    /// <summary>
    /// Rows expect physical size as pixels over dpi (1920 / 96 = 20 inches, 1080 / 96 = 11.25).
    /// They expect an orientation zoom of 1 in landscape and 1080 / 1920 = 0.5625 in portrait. The
    /// canvas scale is expected to be 1080 / 1536 ≈ 0.703 and 1920 / 1536 = 1.25 in the 96 dpi
    /// rows, but 2 · 1080 / 1920 = 1.125 at 526 dpi.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, 96, 20, 11.25f, 1, 1080f / 1536)]
    [InlineData(1080, 1920, 96, 11.25f, 20, 0.5625f, 1920f / 1536)]
    [InlineData(1920, 1080, 526, 1920f / 526, 1080f / 526, 1, 2 * 1080f / 1920)]
    public void ScreenMetricsSetTheZoomUIScalePaddingAndButtons(int width, int height, float dpi, float inchesWide, float inchesHigh, float orientationZoom, float uiScale)
    {
        Shell.Start(device: () => (Screen.width, Screen.height, Screen.dpi) = (width, height, dpi));
        var canvas = Shell.Add<UICanvasScaleOutputMultiplierFromScreenSize>(null, typeof(Canvas)).GetComponent<Canvas>();
        var screenPadding = Shell.Add<PaddingFromScreen>(null, typeof(PaddingComponent));
        // Per-side multipliers. The expected padding is each multiplier times half the view size:
        // left and right get view.x / 2, top gets 2 · view.y / 2 = view.y, and bottom gets 0.
        screenPadding.paddingMultiplier = new Padding { left = 1, right = 1, top = 2, bottom = 0 };
        var pivotPadding = Shell.Add<PaddingFromRectTransform>(null, typeof(RectTransform), typeof(PaddingComponent));
        var rect = pivotPadding.GetComponent<RectTransform>();
        (rect.sizeDelta, rect.pivot) = (new Vector2(100, 20), new Vector2(0.25f, 0.5f));
        var resume = Shell.Add<UIEnableButtonIfSceneLoaded>(null, typeof(Button)).GetComponent<Button>();
        // A single frame is expected to settle the screen values, the canvas scale, both paddings
        // and the resume button.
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

    /// <summary>
    /// Only the WebGL row shows the web-only object and leaves the target frame rate at 0. iPhone
    /// runs at 120 with vSync 0. Android with 4096 MB alone swaps the soft mask for the plain Mask
    /// and Image. Windows alone gets a 1024 DSP buffer, and iPhone and Windows get texture limit 1.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.WebGLPlayer, 1024, true, false, 0, 1, 256, 0)]
    [InlineData(RuntimePlatform.IPhonePlayer, 1024, false, false, 120, 0, 256, 1)]
    [InlineData(RuntimePlatform.Android, 4096, false, true, 60, 1, 256, 0)]
    [InlineData(RuntimePlatform.WindowsPlayer, 1024, false, false, 60, 1, 1024, 1)]
    public void ThePlatformPicksObjectsMasksFrameRateAudioBufferAndTextures(RuntimePlatform platform, int memory, bool webObjectShown, bool plainMask, int targetFps, int vsync, int dspBuffer, int textureLimit)
    {
        // Both values are static engine state, so they are saved here and restored in finally.
        var (platformBefore, memoryBefore) = (Application.platform, SystemInfo.systemMemorySize);
        try
        {
            Shell.Start(device: () => (Application.platform, SystemInfo.systemMemorySize) = (platform, memory));
            var webOnly = Shell.Add("Web Link", null);
            // The platform list lives on the settings component added alongside the target and is
            // reached next with FindObjectOfType. It holds WebGLPlayer only, so only the WebGL row
            // expects the object active.
            Shell.Add<UIEnableObjectInPlatformsTarget>(null, typeof(UIEnableObjectInPlatformsSettings)).targetObject = webOnly;
            Object.FindObjectOfType<UIEnableObjectInPlatformsSettings>().platforms.Add(RuntimePlatform.WebGLPlayer);
            var mask = Shell.Add<UIDisableSoftmaskOnPlatform>(null, typeof(SoftMasking.SoftMask), typeof(Mask), typeof(Image));
            FrameLoop.Frame();

            Assert.Equal(platform, FirstInstance<GamePlatform>.Object.platform);
            Assert.Equal(webObjectShown, webOnly.activeSelf);
            // The soft mask is expected on exactly when the plain Mask and its Image are off.
            Assert.Equal((!plainMask, plainMask, plainMask), (mask.GetComponent<SoftMasking.SoftMask>().enabled, mask.GetComponent<Mask>().enabled, mask.GetComponent<Image>().enabled));
            Assert.Equal((targetFps, vsync), (Application.targetFrameRate, QualitySettings.vSyncCount));
            Assert.Equal((dspBuffer, textureLimit), (AudioSettings.GetConfiguration().dspBufferSize, QualitySettings.masterTextureLimit));
        }
        finally
        {
            (Application.platform, SystemInfo.systemMemorySize) = (platformBefore, memoryBefore);
        }
    }

    [Fact]
    public void TheCursorShowsUIButtonsPressesAndTheSceneMode()
    {
        Shell.Start();
        var cursors = FirstInstance<CursorManager>.Object;
        (cursors.cursorNormal, cursors.cursorInteractive, cursors.cursorInteractivePressed, cursors.manualTexture) =
            (new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1));
        // A raycastable image button under a canvas, placed at (100, 100).
        var button = Shell.Add("Button", Shell.Add("Canvas", null, typeof(RectTransform), typeof(Canvas)), typeof(RectTransform), typeof(Image), typeof(Button));
        button.transform.position = new Vector3(100, 100, 0);
        // Far from the button, the normal cursor is expected and the cursor is confined to the
        // window.
        Input.mousePosition = new Vector3(1000, 500, 0);
        FrameLoop.Frame();
        Assert.Equal((cursors.cursorNormal, CursorLockMode.Confined), (Cursor.texture, Cursor.lockState));

        // (120, 90) is expected to fall on the button and switch to the interactive texture.
        Input.mousePosition = new Vector3(120, 90, 0);
        FrameLoop.Frame();
        Assert.Equal(cursors.cursorInteractive, Cursor.texture);

        var mode = Shell.Add<SetCursorUpdateMode>(null);
        // In HandCursor mode the pointer is away from the button, yet pressing shows the pressed
        // texture and releasing shows the interactive one. Two frames let each change settle.
        mode.updateMode = CursorUpdateMode.HandCursor;
        Input.mousePosition = new Vector3(1000, 500, 0);
        Input.SetMouseButton(0, true);
        FrameLoop.Frames(2);
        Assert.Equal(cursors.cursorInteractivePressed, Cursor.texture);
        Input.SetMouseButton(0, false);
        FrameLoop.Frames(2);
        Assert.Equal(cursors.cursorInteractive, Cursor.texture);

        // Manual mode is expected to show manualTexture whatever the pointer does.
        mode.updateMode = CursorUpdateMode.Manual;
        FrameLoop.Frame();
        Assert.Equal(cursors.manualTexture, Cursor.texture);
    }

    [Fact]
    public void TheCutsLocationSetsMaterialsCameraBackgroundAndUIColours()
    {
        // The first level holds two cuts: this one, marked Inside and finishable, and an Outside
        // cut after it. The base scene gives the camera group a location component, so the camera
        // background follows the location.
        Shell.Start(level1: cut =>
        {
            cut.AddComponent<SceneFinishedState>();
            cut.AddComponent<SceneState_Location>().location = Location.Inside;
            Shell.Add("Level 1 Outside", null, typeof(GameScene), typeof(SceneState_Location));
        }, baseScene: () => FirstInstance<CameraGroup>.Object.gameObject.AddComponent<CameraGroupLocation>());
        var insideMaterial = new Material();
        // The wall is expected to stay enabled with insideMaterial while inside and to be disabled
        // outside.
        var wall = Shell.Add<LocationBasedMaterial>(m => m.insideMaterial = insideMaterial, null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // In Background mode the panel is expected black inside and white outside. The label, in
        // the default mode, has white text inside, then black text with a white outline outside.
        var panel = Shell.Add<UIGraphicColorFromLocation>(c => c.mode = UIGraphicColorFromLocation.Mode.Background, null, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        var label = Shell.Add<UIGraphicColorFromLocation>(null, typeof(RectTransform), typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
        FrameLoop.Frame();
        Assert.Equal(Location.Inside, FirstInstance<LocationManager>.Object.currentLocation);
        Assert.Equal((true, insideMaterial), (wall.enabled, wall.sharedMaterial));
        Assert.Equal(Color.white, Shell.Camera.backgroundColor);
        Assert.Equal((Color.black, Color.white, Color.white), (panel.color, label.color, label.faceColor));

        // Marking the cut as waiting to finish is expected to move on to the Outside cut within
        // three frames and flip every location colour.
        Shell.Scene.GetComponent<SceneFinishedState>().waitingForFinish = true;
        FrameLoop.Frames(3);
        Assert.Equal(Location.Outside, FirstInstance<LocationManager>.Object.currentLocation);
        Assert.False(wall.enabled);
        Assert.Equal(Color.black, Shell.Camera.backgroundColor);
        Assert.Equal((Color.white, Color.black, Color.white), (panel.color, label.faceColor, label.outlineColor));
    }

    /// <summary>
    /// With no saved language and an unmapped French system, English is chosen. A saved "de" wins
    /// over an English system. A saved "fr" wins over German too, but its phrase table is empty, so
    /// the text falls back to the English "Hello".
    /// </summary>
    [Theory]
    [InlineData("", SystemLanguage.French, "en", "Hello")]
    [InlineData("de", SystemLanguage.English, "de", "Hallo")]
    [InlineData("fr", SystemLanguage.German, "fr", "Hello")]
    public void ASavedLanguageWinsUnmappedSystemsGetTheDefaultAndMissingPhrasesFallBackToEnglish(string saved, SystemLanguage system, string current, string shown)
    {
        var systemLanguage = Application.systemLanguage;
        try
        {
            Shell.Start(device: () =>
            {
                Application.systemLanguage = system;
                PlayerPrefs.SetString("language", saved);
            });
            var localization = FirstInstance<Localization>.Object;
            localization.data.languages.Add("en", Phrases("Hello"));
            localization.data.languages.Add("de", Phrases("Hallo"));
            // An empty table for French, so "hello" has no French phrase.
            localization.data.languages.Add("fr", ScriptableObject.CreateInstance<LocalizationLanguageData>());
            var text = Shell.Add<LocalizedText>(t => t.key = "hello", null, typeof(Language), typeof(LanguageFromCurrent), typeof(Text));
            FrameLoop.Frame();
            Assert.Equal(current, localization.currentLanguage);
            Assert.Equal(shown, text.GetComponent<Text>().text);
        }
        finally
        {
            Application.systemLanguage = systemLanguage;
        }
    }

    /// <summary>
    /// With nothing stored, the mode reads false and progress keeps its default 3. A stored 1 reads
    /// true with progress 5. A stored 2 is not true, and a stored 0 replaces the default 3.
    /// </summary>
    [Theory]
    [InlineData(null, null, false, 3)]
    [InlineData(1, 5, true, 5)]
    [InlineData(2, 0, false, 0)]
    public void OnResumeSettingsAreReadAgainOnlyAStoredOneIsTrueAndAbsentKeysKeepTheDefault(int? exhibition, int? progress, bool exhibitionOn, int level)
    {
        Shell.Start();
        foreach (var item in new[] { Settings.exhibitionMode, Settings.progress }) item.AddComponent<GameSettingsReadOnApplicationFocusChange>();
        // Set after Start but before the resume event, so the default is what must remain when no
        // progress pref exists.
        Settings.progress.GetComponent<GameSettingsItemInt>().defaultValue = 3;
        if (exhibition.HasValue) PlayerPrefs.SetInt("exhibitionMode", exhibition.Value);
        if (progress.HasValue) PlayerPrefs.SetInt("progress", progress.Value);
        // Resuming (pause false) is expected to re-read both prefs through the reader components
        // added above.
        FrameLoop.ApplicationPause(false);
        FrameLoop.Frame();
        Assert.Equal((exhibitionOn, level), (GameSettingsUtils.GetBool(Settings.exhibitionMode), GameSettingsUtils.GetInt(Settings.progress)));
    }

    /// <summary>
    /// In Auto mode an object under the pointer shows the interactive texture, or the pressed one
    /// while the button is held. NormalCursor keeps the normal texture even when pressed.
    /// </summary>
    [Theory]
    [InlineData(CursorUpdateMode.Auto, false, "interactive")]
    [InlineData(CursorUpdateMode.Auto, true, "pressed")]
    [InlineData(CursorUpdateMode.NormalCursor, true, "normal")]
    public void InAutoModeAnObjectUnderThePointerShowsTheInteractiveCursors(CursorUpdateMode mode, bool pressed, string cursor)
    {
        Shell.Start();
        var cursors = FirstInstance<CursorManager>.Object;
        (cursors.cursorNormal, cursors.cursorInteractive, cursors.cursorInteractivePressed) =
            (new Texture2D(1, 1) { name = "normal" }, new Texture2D(1, 1) { name = "interactive" }, new Texture2D(1, 1) { name = "pressed" });
        Shell.Add<SetCursorUpdateMode>(m => m.updateMode = mode, null);
        // A 2 × 2 collider at the origin, which the rows expect to lie under the pointer at the
        // screen centre.
        Shell.Add<BoxCollider2D>(null).size = new Vector2(2, 2);
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetMouseButton(0, pressed);
        FrameLoop.Frames(2);
        Assert.Equal(cursor, Cursor.texture.name);
    }

    [Theory]
    [InlineData(true, RuntimePlatform.Android)]
    [InlineData(false, RuntimePlatform.LinuxPlayer)]
    public void AnOverrideSetsThePlatformOnlyInTheEditor(bool editor, RuntimePlatform expected)
    {
        var (platformBefore, editorBefore) = (Application.platform, Application.isEditor);
        try
        {
            // The device callback makes the running platform LinuxPlayer. The Android override is
            // expected to apply only when isEditor is true.
            Shell.Start(device: () => (Application.platform, Application.isEditor) = (RuntimePlatform.LinuxPlayer, editor),
                baseScene: () => FirstInstance<GamePlatform>.Object.gameObject.AddComponent<GamePlatformOverride>().platform = RuntimePlatform.Android);
            // Checked right after Start, with no frame played.
            Assert.Equal(expected, FirstInstance<GamePlatform>.Object.platform);
        }
        finally
        {
            (Application.platform, Application.isEditor) = (platformBefore, editorBefore);
        }
    }
}
