// Game shell tests, the interface: the UI state machine, buttons,
// toggles, touches and keys, and what the utility buttons do. Buttons are UI objects of an overlay
// canvas (screen pixels), clicked through the stand-in's Input and its event system's input module.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>UI objects and pointer input, shared by the interface tests.</summary>
public static class UiInput
{
    /// <summary>
    /// A button as the scenes hold one: a raycast image, the Button, the click state and the event
    /// that turns its onClick into the click state, plus the job's components (added before the
    /// object is enabled, as a scene file loads them).
    /// </summary>
    public static GameObject Button(string name, Transform parent, Vector2 position, params Type[] job)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        // worldPositionStays false keeps the button's local placement rather than preserving a
        // world pose. A null parent leaves the button at the root.
        if (parent) go.transform.SetParent(parent, false);
        var rect = go.AddComponent<RectTransform>();
        rect.anchoredPosition = position;
        // Every button gets a 100 × 50 rect. The tests place neighbouring buttons 200 px apart,
        // well clear of one another.
        rect.sizeDelta = new Vector2(100, 50);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        go.AddComponent<ButtonClickState>();
        go.AddComponent<UIButtonClickedEvent>();
        foreach (var type in job) go.AddComponent(type);
        go.SetActive(true);
        return go;
    }

    /// <summary>A UI state of the state machine, inactive until entered.</summary>
    public static GameObject State(string name)
    {
        // A state is a child of the UI state machine's object, and its ObjectFSMState is pointed
        // back at that same object as its machine.
        var state = ShellPlay.Add(name, ShellPlay.Ui.transform);
        state.SetActive(false);
        state.AddComponent<ObjectFSMState>().fsmObject = ShellPlay.Ui.gameObject;
        return state;
    }

    /// <summary>
    /// Presses the mouse at a screen point for a frame, then releases it at another (the same by
    /// default), and plays the frames that carry the click through: the release frame (the event
    /// system clicks after the game's update), the frame whose UI systems read the click, and the
    /// next, where the scene cut or settings read they asked for happen.
    /// </summary>
    public static void Click(Vector2 at, Vector2? releaseAt = null)
    {
        Input.mousePosition = at;
        Input.SetMouseButton(0, true);
        FrameLoop.Frame();
        // The release point decides the click: the tests expect a release over another button, or
        // over empty space, to produce none.
        Input.mousePosition = releaseAt ?? at;
        Input.SetMouseButton(0, false);
        FrameLoop.Frames(3);
    }

    public static void Click(GameObject button) => Click(button.transform.position);

    /// <summary>
    /// Holds the key for one frame, then plays one more with it released, so both press and release
    /// are seen.
    /// </summary>
    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        FrameLoop.Frame();
        Input.SetKey(key, false);
        FrameLoop.Frame();
    }
}

/// <summary>The UI state machine, and what entering a state sets.</summary>
public class ShellUiStateTests
{
    [Fact]
    public void EnteringAStateSetsTimeScaleInputMouseAndMixerSnapshot()
    {
        // One mixer shared by both snapshots, so the asserts can read which snapshot and
        // transition time it last received.
        var mixer = new AudioMixer();
        AudioMixerSnapshot Snapshot() => new AudioMixerSnapshot { audioMixer = mixer };
        GameObject pause = null, pauseButton = null, resumeButton = null;
        AudioMixerSnapshot ingameMix = Snapshot(), pauseMix = Snapshot();
        // savedProgress 0 starts in the first level. The states and their buttons are built inside
        // the base scene callback.
        ShellPlay.Start(savedProgress: 0, onBaseScene: () =>
        {
            var ingame = ShellPlay.UiState("Ingame");
            pause = UiInput.State("Pause");
            // Each state carries the same four enter effects. The mix transition is 0.25 s for a
            // state with time scale 0 and 0.5 s otherwise, so the asserts can tell which state
            // applied it.
            void Effects(GameObject state, float timeScale, bool input, bool mouse, AudioMixerSnapshot mix)
            {
                state.AddComponent<EnterState_TimeScale>().timeScale = timeScale;
                state.AddComponent<EnterState_InputEnabled>().inputEnabled = input;
                state.AddComponent<EnterState_MouseVisible>().mouseVisible = mouse;
                var snapshot = state.AddComponent<EnterState_AudioMixerSnapshot>();
                snapshot.snapshot = mix;
                snapshot.transitionTime = timeScale == 0 ? 0.25f : 0.5f;
            }
            Effects(ingame, 1, true, false, ingameMix);
            Effects(pause, 0, false, true, pauseMix);
            // The pause button lives under Ingame and the resume button under Pause, so each can
            // be clicked only while its state is active.
            pauseButton = UiInput.Button("Pause Button", ingame.transform, new Vector2(1800, 1000), typeof(ChangeStateOnClick));
            pauseButton.GetComponent<ChangeStateOnClick>().targetState = pause;
            resumeButton = UiInput.Button("Resume Button", pause.transform, new Vector2(960, 540), typeof(ChangeStateOnClick));
            resumeButton.GetComponent<ChangeStateOnClick>().targetState = ingame;
        });
        ShellPlay.PlayUntilLoaded();
        // Two frames after loading let Ingame be entered and its effects applied.
        FrameLoop.Frames(2);
        var inputManager = FirstInstance<InputManager>.Object;
        Assert.Equal("Ingame", ShellPlay.Ui.currentState.name);
        // transitionSnapshots[0] and transitionTime hold what the last snapshot effect handed to
        // the mixer.
        Assert.Equal((1f, true, false, ingameMix, 0.5f), (Time.timeScale, inputManager.enableInput, Cursor.visible, mixer.transitionSnapshots[0], mixer.transitionTime));

        UiInput.Click(pauseButton);
        Assert.Equal("Pause", ShellPlay.Ui.currentState.name);
        Assert.True(pause.activeSelf);
        Assert.False(ShellPlay.UiState("Ingame").activeSelf);
        Assert.Equal((0f, false, true, pauseMix, 0.25f), (Time.timeScale, inputManager.enableInput, Cursor.visible, mixer.transitionSnapshots[0], mixer.transitionTime));
        // Paused: game time stands still while frames play.
        float time = Time.time;
        // With time scale 0, Time.time is expected not to advance across ten frames.
        FrameLoop.Frames(10);
        Assert.Equal(time, Time.time);

        // Resuming restores all four effects. The transition time is not checked here.
        UiInput.Click(resumeButton);
        Assert.Equal("Ingame", ShellPlay.Ui.currentState.name);
        Assert.False(pause.activeSelf);
        Assert.Equal((1f, true, false, ingameMix), (Time.timeScale, inputManager.enableInput, Cursor.visible, mixer.transitionSnapshots[0]));
    }
}

/// <summary>Clicks, toggles, touches and keys reaching ButtonClickState (read here by web link buttons).</summary>
public class ShellButtonInputTests : IDisposable
{
    /// <summary>
    /// xUnit disposes each test's instance after the test. This restores the platform that the
    /// Escape test switches to WebGL, so later tests see LinuxPlayer.
    /// </summary>
    public void Dispose() => Application.platform = RuntimePlatform.LinuxPlayer;

    /// <summary>
    /// Static and overwritten by every StartWithCanvas call, so it holds the latest shell's canvas.
    /// </summary>
    static GameObject canvas;

    /// <summary>Starts the game in its first level with a canvas in the base scene.</summary>
    static void StartWithCanvas(Action<Transform> buttons)
    {
        // The buttons are built inside the base scene callback under a fresh canvas, and two
        // frames are played after loading.
        ShellPlay.Start(savedProgress: 0, onBaseScene: () =>
        {
            canvas = ShellPlay.Add("Canvas");
            buttons(canvas.transform);
        });
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        // Cleared last, so only URLs opened by the test's own input are counted.
        Application.openedUrls.Clear();
    }

    /// <summary>
    /// Gives a web link button a URL, so each click of it shows up as one entry in
    /// Application.openedUrls.
    /// </summary>
    static GameObject Link(GameObject button, string url)
    {
        button.GetComponent<UIButton_WebLink>().url = url;
        return button;
    }

    [Fact]
    public void MouseClickOnAnInteractableButtonClicksItOnce()
    {
        GameObject a = null, b = null;
        StartWithCanvas(c =>
        {
            a = Link(UiInput.Button("A", c, new Vector2(200, 200), typeof(UIButton_WebLink)), "a");
            b = Link(UiInput.Button("B", c, new Vector2(400, 200), typeof(UIButton_WebLink)), "b");
        });
        // One press and release on A opens "a" exactly once.
        UiInput.Click(a);
        Assert.Equal(new[] { "a" }, Application.openedUrls);
        // Held for many frames: still one click, on release.
        Input.mousePosition = b.transform.position;
        Input.SetMouseButton(0, true);
        FrameLoop.Frames(10);
        Assert.Equal(new[] { "a" }, Application.openedUrls);
        Input.SetMouseButton(0, false);
        FrameLoop.Frames(2);
        // Released over B, the long press gives B its single click, after "a".
        Assert.Equal(new[] { "a", "b" }, Application.openedUrls);
        // Pressed on one button and released on the other, or on nothing: no click.
        UiInput.Click(a.transform.position, b.transform.position);
        UiInput.Click(a.transform.position, new Vector2(1000, 1000));
        UiInput.Click(new Vector2(1000, 1000));
        Assert.Equal(2, Application.openedUrls.Count);
        // A button that is not interactable, or inactive, is not clicked.
        a.GetComponent<Button>().interactable = false;
        UiInput.Click(a);
        b.SetActive(false);
        UiInput.Click(b);
        Assert.Equal(2, Application.openedUrls.Count);
    }

    [Fact]
    public void ToggleClickFlipsItAndClicks()
    {
        GameObject toggle = null, target = null;
        StartWithCanvas(c =>
        {
            target = ShellPlay.Add("Sound Icon");
            // Built by hand instead of with UiInput.Button because it needs a Toggle in place of a
            // Button. It is still kept inactive while its components are added.
            toggle = ShellPlay.Add("Toggle", c);
            toggle.SetActive(false);
            toggle.AddComponent<RectTransform>().anchoredPosition = new Vector2(300, 300);
            toggle.AddComponent<Image>();
            toggle.AddComponent<Toggle>();
            toggle.AddComponent<ButtonClickState>();
            toggle.AddComponent<UIToggleClickedEvent>();
            // The web link counts clicks, so the toggle is expected to click as well as flip.
            toggle.AddComponent<UIButton_WebLink>().url = "toggled";
            toggle.AddComponent<UIToggle_SetObjectActive>().targetObject = target;
            toggle.SetActive(true);
        });
        // The toggle starts off, so its object is switched off.
        Assert.False(target.activeSelf);
        UiInput.Click(toggle);
        Assert.True(toggle.GetComponent<Toggle>().isOn);
        Assert.True(target.activeSelf);
        Assert.Equal(new[] { "toggled" }, Application.openedUrls);
        // The second click turns it off and hides the icon, and a second URL confirms that it
        // clicked again.
        UiInput.Click(toggle);
        Assert.False(toggle.GetComponent<Toggle>().isOn);
        Assert.False(target.activeSelf);
        Assert.Equal(2, Application.openedUrls.Count);
    }

    [Fact]
    public void TouchedButtonClicksOnTheTouchItselfAndWhenAFingerSlidesOntoIt()
    {
        GameObject touched = null;
        StartWithCanvas(c =>
        {
            // A button that reacts to the touch, not to the click that follows it.
            touched = Link(UiInput.Button("Touched", c, new Vector2(500, 500), typeof(UIButton_WebLink), typeof(UIButtonTouchedEvent)), "touched");
            // Removing the click event leaves the touch event as the only path from input to a
            // click.
            Object.DestroyImmediate(touched.GetComponent<UIButtonClickedEvent>());
        });
        // Replaces all touches with a single one and plays a frame. The fingerId stays 3
        // throughout, so the frames read as one continuing touch.
        void Touch(TouchPhase phase, Vector2 at)
        {
            Input.touches.Clear();
            Input.touches.Add(new Touch { fingerId = 3, phase = phase, position = at });
            FrameLoop.Frame();
        }
        // The finger comes down on the button: clicked at once, not on release.
        Touch(TouchPhase.Began, touched.transform.position);
        Touch(TouchPhase.Stationary, touched.transform.position);
        Assert.Single(Application.openedUrls);
        // Lifting the finger over the button is expected to add no second click.
        Touch(TouchPhase.Ended, touched.transform.position);
        Input.touches.Clear();
        FrameLoop.Frame();
        Assert.Single(Application.openedUrls);
        // Down elsewhere, then slid onto the button.
        Touch(TouchPhase.Began, new Vector2(100, 100));
        Touch(TouchPhase.Moved, touched.transform.position);
        Touch(TouchPhase.Ended, touched.transform.position);
        // The slide onto the button counts as the second click.
        Assert.Equal(2, Application.openedUrls.Count);
        Input.touches.Clear();
        FrameLoop.Frame();
        // The mouse pressed on it clicks too.
        Input.mousePosition = touched.transform.position;
        Input.SetMouseButton(0, true);
        FrameLoop.Frame();
        Input.SetMouseButton(0, false);
        FrameLoop.Frame();
        // A mouse press and release on the button gives the third.
        Assert.Equal(3, Application.openedUrls.Count);
    }

    [Fact]
    public void KeyClicksItsButtonOncePerPressAndEscapeIsBlockedOnWebAndByTheTickManager()
    {
        GameObject space = null, escape = null;
        StartWithCanvas(c =>
        {
            // The Space button keeps ClickButtonWithKeyboard's default key, which the test expects
            // to be Space. Only Escape is set explicitly.
            space = Link(UiInput.Button("Space", c, new Vector2(100, 900), typeof(UIButton_WebLink), typeof(ClickButtonWithKeyboard)), "space");
            escape = Link(UiInput.Button("Escape", c, new Vector2(300, 900), typeof(UIButton_WebLink), typeof(ClickButtonWithKeyboard)), "escape");
            escape.GetComponent<ClickButtonWithKeyboard>().key = KeyCode.Escape;
        });
        // Space held for five frames, then released, counts as one press and so one click.
        Input.SetKey(KeyCode.Space, true);
        FrameLoop.Frames(5);
        Input.SetKey(KeyCode.Space, false);
        FrameLoop.Frame();
        Assert.Equal(new[] { "space" }, Application.openedUrls);
        UiInput.Key(KeyCode.Escape);
        Assert.Equal(new[] { "space", "escape" }, Application.openedUrls);

        // Not while the button cannot be used.
        space.GetComponent<Button>().interactable = false;
        // The key press on a non-interactable button adds nothing.
        UiInput.Key(KeyCode.Space);
        Assert.Equal(2, Application.openedUrls.Count);

        // Fast-forwarding (the editor's F key) makes the tick manager block Escape.
        FirstInstance<FrameTickManager>.Object.fastForward = true;
        UiInput.Key(KeyCode.Escape);
        // The Escape press under fast-forward adds no URL. The final count of 2 covers it together
        // with the WebGL press.
        Assert.True(FirstInstance<FrameTickManager>.Object.blockEscape);
        FirstInstance<FrameTickManager>.Object.fastForward = false;
        // A frame is played after the platform switch, so Escape is pressed with WebGL already in
        // effect.
        Application.platform = RuntimePlatform.WebGLPlayer;
        FrameLoop.Frame();
        UiInput.Key(KeyCode.Escape);
        Assert.Equal(2, Application.openedUrls.Count);
    }

    [Fact]
    public void TypedDebugKeySequenceClicks()
    {
        StartWithCanvas(c =>
        {
            var debug = Link(UiInput.Button("Debug", c, new Vector2(100, 100), typeof(UIButton_WebLink)), "debug");
            debug.AddComponent<ClickButtonDebugKeySequence>();
        });
        void Type(string text)
        {
            // Parses each character as a KeyCode name, ignoring case, so 'd' presses KeyCode.D.
            // Each character is a full press and release.
            foreach (var ch in text) UiInput.Key((KeyCode)Enum.Parse(typeof(KeyCode), ch.ToString(), true));
        }
        // One key short of "debugkey", so no click yet.
        Type("debugke");
        Assert.Empty(Application.openedUrls);
        Type("y");
        Assert.Equal(new[] { "debug" }, Application.openedUrls);
        // A wrong key starts the sequence over.
        Type("debxugkey");
        // After the wrong x, the remaining "ugkey" does not complete the sequence.
        Assert.Single(Application.openedUrls);
        // A clean run of the whole sequence clicks again.
        Type("debugkey");
        Assert.Equal(2, Application.openedUrls.Count);
    }

    [Fact]
    public void ThreeFingersHeldForFiveSecondsClickOnce()
    {
        StartWithCanvas(c =>
        {
            var debug = Link(UiInput.Button("Debug", c, new Vector2(100, 100), typeof(UIButton_WebLink)), "three fingers");
            debug.AddComponent<TouchDebugInput>();
        });
        Input.touches.Clear();
        // Three stationary touches with distinct finger ids, placed away from the button.
        for (int i = 0; i < 3; i++) Input.touches.Add(new Touch { fingerId = i, phase = TouchPhase.Stationary, position = new Vector2(1500 + 50 * i, 500) });
        // 4.5 s is short of five seconds. One more second passes it and gives one click.
        FrameLoop.Seconds(4.5f);
        Assert.Empty(Application.openedUrls);
        FrameLoop.Seconds(1f);
        Assert.Equal(new[] { "three fingers" }, Application.openedUrls);
        // Holding on for six more seconds brings no repeat.
        FrameLoop.Seconds(6f);
        Assert.Single(Application.openedUrls);
        // Two fingers are not enough.
        Input.touches.RemoveAt(2);
        FrameLoop.Seconds(6f);
        // Lifting all fingers after the two-finger hold still leaves just the one click.
        Input.touches.Clear();
        FrameLoop.Frame();
        Assert.Single(Application.openedUrls);
    }
}

/// <summary>The quit, web link and utility buttons.</summary>
public class ShellUtilityButtonTests
{
    static GameObject canvas;

    /// <summary>
    /// Like StartWithCanvas, but takes the saved progress and an optional levels builder, and
    /// leaves Application.openedUrls uncleared.
    /// </summary>
    static void Start(int savedProgress, Action<Transform> buttons, Action<int> levels = null)
    {
        ShellPlay.Start(savedProgress: savedProgress, levels: levels, onBaseScene: () =>
        {
            canvas = ShellPlay.Add("Canvas");
            buttons(canvas.transform);
        });
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
    }

    [Fact]
    public void QuitButtonQuitsTheApplication()
    {
        GameObject quit = null;
        Start(0, c => quit = UiInput.Button("Quit", c, new Vector2(100, 100), typeof(QuitOnClick)));
        // The count starts at 0. The click is expected to raise it to one and log a quit message.
        Assert.Equal(0, Application.quitCount);
        UiInput.Click(quit);
        Assert.Equal(1, Application.quitCount);
        Assert.Contains(Debug.messages, m => m.message.Contains("Quit application"));
    }

    [Fact]
    public void WebLinkButtonOpensItsUrl()
    {
        GameObject studio = null, shop = null;
        Start(0, c =>
        {
            // Studio gets no URL, so it opens the component's own default. Shop's URL is set
            // explicitly, and both open in click order.
            studio = UiInput.Button("Studio", c, new Vector2(100, 100), typeof(UIButton_WebLink));
            shop = UiInput.Button("Shop", c, new Vector2(300, 100), typeof(UIButton_WebLink));
            shop.GetComponent<UIButton_WebLink>().url = "https://shop.example/game";
        });
        UiInput.Click(studio);
        UiInput.Click(shop);
        Assert.Equal(new[] { "https://studio.example", "https://shop.example/game" }, Application.openedUrls);
    }

    [Fact]
    public void SetProgressAndResetAllWriteAndWipeTheSavedProgress()
    {
        GameObject unlock = null, reset = null;
        Start(0, c =>
        {
            unlock = UiInput.Button("Unlock All", c, new Vector2(100, 100), typeof(UIButton_SetProgress));
            unlock.GetComponent<UIButton_SetProgress>().progress = 7;
            reset = UiInput.Button("Reset All", c, new Vector2(300, 100), typeof(UIButton_ResetAll));
        });
        var progress = FirstInstance<GameSettings>.Object.progress;
        // A pref unrelated to progress, to show that reset removes every key rather than only
        // progress.
        PlayerPrefs.SetString("other", "kept until reset");
        UiInput.Click(unlock);
        // Progress 7 is expected both in the setting and in the "progress" pref.
        Assert.Equal(7, GameSettingsUtils.GetInt(progress));
        Assert.Equal(7, PlayerPrefs.GetInt("progress"));

        UiInput.Click(reset);
        // After reset the setting reads 0, and neither key exists any more.
        Assert.Equal(0, GameSettingsUtils.GetInt(progress));
        Assert.False(PlayerPrefs.HasKey("progress"));
        Assert.False(PlayerPrefs.HasKey("other"));
    }

    [Fact]
    public void SkipAndNextSceneButtonsCutToTheNextScene()
    {
        GameObject skip = null, next = null;
        Start(0, c =>
        {
            skip = UiInput.Button("Skip", c, new Vector2(100, 100), typeof(UIButton_SkipCurrentScene));
            next = UiInput.Button("Next", c, new Vector2(300, 100), typeof(UIButton_LoadNextScene), typeof(GameSceneReference));
        }, levels: b => ShellPlay.BuildLevel(b, 3));
        Assert.Equal("L1 S0", ShellPlay.Group.currentScene.name);
        // Skip moves from the first cut to the second.
        UiInput.Click(skip);
        Assert.Equal("L1 S1", ShellPlay.Group.currentScene.name);
        // The next-scene button finishes the scene it points at (as a scene's own button would).
        next.GetComponent<GameSceneReference>().sceneObject = ShellPlay.Group.currentScene.gameObject;
        UiInput.Click(next);
        // One more frame than in the skip case before the check, for the finished cut to hand over
        // to "L1 S2".
        FrameLoop.Frame();
        Assert.Equal("L1 S2", ShellPlay.Group.currentScene.name);
    }

    [Fact]
    public void UnloadButtonEndsTheLastLevelAndShowsTheCredits()
    {
        GameObject unload = null, credits = null;
        // savedProgress 1 starts in the second level, whose first cut is "L2 S0".
        Start(1, c =>
        {
            credits = UiInput.State("Credits");
            // The loading state is told which UI state is the credits, which showCredits asks for
            // once the level ends.
            ShellPlay.Loading.GetComponent<UIStateLoading>().creditsState = credits;
            unload = UiInput.Button("End", c, new Vector2(100, 100), typeof(UIButton_Unload), typeof(GameSceneReference));
            unload.GetComponent<UIButton_Unload>().showCredits = true;
        }, levels: b => ShellPlay.BuildLevel(b, 2));
        Assert.Equal("L2 S0", ShellPlay.Group.currentScene.name);
        unload.GetComponent<GameSceneReference>().sceneObject = ShellPlay.Group.currentScene.gameObject;
        UiInput.Click(unload);
        // Polls up to 100 frames for the credits state, since unloading spans several frames. If
        // the credits never come, the assert reports the state actually reached.
        for (int i = 0; i < 100 && ShellPlay.Ui.currentState != credits; i++) FrameLoop.Frame();
        Assert.Equal("Credits", ShellPlay.Ui.currentState.name);
        // Afterwards only one scene remains loaded, with no root game scene and nothing marked as
        // loaded.
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.sceneCount);
        Assert.Null(FirstInstance<GameSceneManager>.Object.rootScene);
        Assert.False(ShellPlay.Loading.anySceneIsLoaded);
    }

    [Fact]
    public void ToggleObjectButtonSwitchesItsObject()
    {
        GameObject toggle = null, help = null;
        Start(0, c =>
        {
            // Help starts active, so the first click hides it and the second shows it again.
            help = ShellPlay.Add("Help");
            toggle = UiInput.Button("Help Button", c, new Vector2(100, 100), typeof(UIButton_ToggleObjectActive));
            toggle.GetComponent<UIButton_ToggleObjectActive>().targetObject = help;
        });
        UiInput.Click(toggle);
        Assert.False(help.activeSelf);
        UiInput.Click(toggle);
        Assert.True(help.activeSelf);
    }
}

/// <summary>The level select list of the menu.</summary>
public class ShellLevelSelectTests
{
    /// <summary>
    /// Tints for items and jump buttons: plain white when unlocked, dark grey when locked.
    /// </summary>
    static readonly Color unlocked = Color.white, locked = new Color(0.3f, 0.3f, 0.3f, 1f);

    class Menu
    {
        /// <summary>
        /// References the tests need once BuildMenu has returned.
        /// </summary>
        public GameObject menuButton, backButton, list, content, capture;
        public GameObject[] jumps = new GameObject[3];
        public Sprite[] sprites = new Sprite[3];
    }

    /// <summary>
    /// The menu as the base scene holds it: a horizontal scroll list whose content makes one item
    /// per entry point from a template, and a row of buttons that jump to the items.
    /// </summary>
    static Menu BuildMenu()
    {
        var m = new Menu();
        var ingame = ShellPlay.UiState("Ingame");
        var menu = ShellPlay.UiState("Menu");
        var loading = ShellPlay.UiState("Loading");
        m.menuButton = UiInput.Button("Menu Button", ingame.transform, new Vector2(1850, 1030), typeof(ChangeStateOnClick));
        m.menuButton.GetComponent<ChangeStateOnClick>().targetState = menu;
        m.backButton = UiInput.Button("Back Button", menu.transform, new Vector2(100, 1030), typeof(ChangeStateOnClick));
        m.backButton.GetComponent<ChangeStateOnClick>().targetState = ingame;

        var canvas = ShellPlay.Add("Menu Canvas", menu.transform);
        var canvasRect = canvas.AddComponent<RectTransform>();
        // A full-screen 1920 × 1080 rect centred at (960, 540), handed to the preview capture
        // below as its canvas.
        canvasRect.sizeDelta = new Vector2(1920, 1080);
        canvasRect.anchoredPosition = new Vector2(960, 540);

        // The scroll view: its own rect is the viewport, 1000 wide from x 460 on screen.
        m.list = new GameObject("Level List");
        m.list.SetActive(false);
        m.list.transform.SetParent(menu.transform, false);
        var listRect = m.list.AddComponent<RectTransform>();
        // Pivot at the left edge, so x 460 is the viewport's left side. It spans 460 to 1460 with
        // its centre at 960, the x at which the tests expect a centred item.
        listRect.pivot = new Vector2(0, 0.5f);
        listRect.sizeDelta = new Vector2(1000, 300);
        listRect.anchoredPosition = new Vector2(460, 540);
        m.content = ShellPlay.Add("Content", m.list.transform);
        var contentRect = m.content.AddComponent<RectTransform>();
        contentRect.pivot = new Vector2(0, 0.5f);
        // The content is wider than the viewport (1600 against 1000), so the list can scroll. The
        // HorizontalLayoutGroup lays the items out in a row.
        contentRect.sizeDelta = new Vector2(1600, 300);
        m.content.AddComponent<HorizontalLayoutGroup>();
        var scroll = m.list.AddComponent<ScrollRect>();
        scroll.content = contentRect;
        // The ScrollRect uses the list's own rect as its viewport.
        scroll.viewport = listRect;
        m.list.AddComponent<EnableDisableCheck>();
        m.list.AddComponent<UIScrollIsDragging>();
        m.list.AddComponent<UIScrollMoveToTarget>();
        m.list.AddComponent<UILockVerticalScrollVelocity>();
        m.list.AddComponent<UIScrollAutoMovementType>();
        m.list.AddComponent<UIScrollContentHorizontalListPadding>().listObject = m.content;
        m.list.AddComponent<UIRebuildLayoutForScrollOnEnable>();
        m.list.AddComponent<UIScrollTargetFromActiveScene>();

        // The live preview: a camera render taken when the menu opens.
        m.capture = ShellPlay.Add("Preview Capture", menu.transform);
        m.capture.SetActive(false);
        m.capture.AddComponent<EnableDisableCheck>();
        var mainCamera = Camera.main.gameObject;
        // Adds CameraZoom only when the main camera lacks one, so no second copy lands on it.
        if (!mainCamera.GetComponent<CameraZoom>()) mainCamera.AddComponent<CameraZoom>();
        m.capture.AddComponent<CameraReferenceObject>().targetCamera = mainCamera;
        m.capture.AddComponent<GameCameraTextureCapture>().canvasObject = canvas;
        // Activated only after its target camera and canvas are set.
        m.capture.SetActive(true);

        // The item template: a thumbnail button that scrolls to itself, then loads its level.
        var item = ShellPlay.Add("Item Template", m.content.transform);
        // Inactive template. LevelItemInstantiator copies it once per entry point, and the test
        // expects the template gone afterwards.
        item.SetActive(false);
        item.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 300);
        item.AddComponent<Image>();
        item.AddComponent<Button>();
        item.AddComponent<ButtonClickState>();
        item.AddComponent<UIButtonClickedEvent>();
        item.AddComponent<EntryPointAddressComponent>();
        item.AddComponent<UnlockedState>();
        var tint = item.AddComponent<UnlockToImageColor>();
        (tint.targetGraphic, tint.unlockedColor, tint.lockedColor) = (item, unlocked, locked);
        var load = item.AddComponent<UIButtonLoadScene>();
        (load.scrollRectObject, load.ingameState, load.loadingState) = (m.list, ingame, loading);
        var still = ShellPlay.Add("Still", item.transform);
        still.AddComponent<RectTransform>();
        // The preview images take no raycasts, so a click lands on the item's own Image and
        // Button.
        still.AddComponent<Image>().raycastTarget = false;
        var live = ShellPlay.Add("Live", item.transform);
        live.AddComponent<RectTransform>();
        live.AddComponent<RawImage>().raycastTarget = false;
        live.AddComponent<AspectRatioFitter>();
        // Shows either the still image or the live capture. The test expects the live one only on
        // the running level's item.
        var preview = item.AddComponent<UIScenePreview>();
        (preview.previewStaticImageObject, preview.previewLiveImageObject, preview.gameCameraTextureCaptureObject) = (still, live, m.capture);
        // The running level's item pulses.
        item.AddComponent<PulsateScale>().amplitude = 0.05f;
        item.AddComponent<PulsateWhenEntryPointIsCurrentScene>().addressObject = item;
        // The instantiator and the tracker are on the content before the list is activated, so
        // they are in place when it first enables.
        m.content.AddComponent<LevelItemInstantiator>().prefab = item;
        m.content.AddComponent<LevelListButtonActiveTracker>();
        m.list.SetActive(true);

        // The jump row: one small button per level, tinted while locked.
        for (int i = 0; i < 3; i++)
        {
            // Jump buttons at x 860, 960 and 1060, along y 200.
            var jump = UiInput.Button("Jump " + (i + 1), menu.transform, new Vector2(860 + 100 * i, 200),
                typeof(EntryPointAddressComponent), typeof(UnlockedState), typeof(UnlockToImageColor), typeof(UIButtonJumpToSceneButton));
            // Jump i points at localId i of scene i + 1, the same localId order the test expects
            // on the content items.
            jump.GetComponent<EntryPointAddressComponent>().address = new EntryPointAddress { localId = i, sceneId = i + 1 };
            var jumpTint = jump.GetComponent<UnlockToImageColor>();
            (jumpTint.targetGraphic, jumpTint.unlockedColor, jumpTint.lockedColor) = (jump, unlocked, locked);
            var jumpTo = jump.GetComponent<UIButtonJumpToSceneButton>();
            (jumpTo.scrollRectObject, jumpTo.sceneButtonList) = (m.list, m.content);
            m.jumps[i] = jump;
        }
        return m;
    }

    /// <summary>
    /// Finds the single content child whose name ends in a space and the cut name. Single throws
    /// when none or several match.
    /// </summary>
    static GameObject Item(Menu m, string level) => Enumerable.Range(0, m.content.transform.childCount)
        .Select(i => m.content.transform.GetChild(i).gameObject).Single(g => g.name.EndsWith(" " + level));

    /// <summary>
    /// Plays up to 300 frames until the mover reports its target reached and the scroll speed is
    /// under 50, and throws if that never happens.
    /// </summary>
    static void PlayUntilCentred(Menu m)
    {
        var mover = m.list.GetComponent<UIScrollMoveToTarget>();
        for (int i = 0; i < 300; i++)
        {
            FrameLoop.Frame();
            if (mover.hasReachedTarget && m.list.GetComponent<ScrollRect>().velocity.magnitude < 50) return;
        }
        throw new Exception("the list did not reach its target");
    }

    [Fact]
    public void LevelListShowsUnlockedLevelsScrollsToAnItemAndLoadsIt()
    {
        Menu m = null;
        // savedProgress 1 with three one-cut levels starts in the second level. Each cut with k ==
        // 0 gets a 1 × 1 sprite for its still image.
        ShellPlay.Start(savedProgress: 1, levelCount: 3, levels: b => ShellPlay.BuildLevel(b, 1, (scene, k) =>
        {
            if (k == 0) scene.GetComponent<EntryPointMarker>().sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        }), onBaseScene: () => m = BuildMenu());
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("L2 S0", ShellPlay.Group.currentScene.name);
        // The entry points' sprites in entry point order, compared below with the still images of
        // the two unlocked items.
        var sprites = FirstInstance<EntryPointManager>.Object.entryPoints.Select(e => e.sprite).ToArray();

        UiInput.Click(m.menuButton);
        Assert.Equal("Menu", ShellPlay.Ui.currentState.name);
        // One item per entry point, the template gone; the locked third level hidden.
        var items = Enumerable.Range(0, m.content.transform.childCount).Select(i => m.content.transform.GetChild(i).gameObject).ToArray();
        Assert.Equal(3, items.Length);
        Assert.Equal(new[] { true, true, false }, items.Select(i => i.activeSelf));
        Assert.Equal(new[] { 0, 1, 2 }, items.Select(i => i.GetComponent<EntryPointAddressComponent>().address.localId));
        Assert.Equal(sprites.Take(2), items.Take(2).Select(i => i.transform.Find("Still").GetComponent<Image>().sprite));
        // The jump buttons of locked levels are tinted.
        Assert.Equal(new[] { unlocked, unlocked, locked }, m.jumps.Select(j => j.GetComponent<Image>().color));
        // The list opened centred on the running level, whose item shows the live render.
        var level2 = Item(m, "L2 S0");
        Assert.Same(level2, m.list.GetComponent<UIScrollMoveToTarget>().targetObject);
        // Centred means x 960, the viewport's middle, within 1 px.
        Assert.Equal(960f, level2.transform.position.x, 1f);
        Assert.True(level2.GetComponentInChildren<RawImage>().enabled);
        Assert.False(level2.transform.Find("Still").GetComponent<Image>().enabled);
        Assert.NotNull(level2.GetComponentInChildren<RawImage>().texture);
        Assert.False(Item(m, "L1 S0").GetComponentInChildren<RawImage>().enabled);
        Assert.Equal(new[] { unlocked, unlocked }, items.Take(2).Select(i => i.GetComponent<Image>().color));
        // Samples the scale over 30 frames. With amplitude 0.05 the swing is expected between 0.05
        // and 0.1, while the first level's item stays at 1.
        var scales = new List<float>();
        for (int i = 0; i < 30; i++)
        {
            FrameLoop.Frame();
            scales.Add(level2.transform.localScale.x);
        }
        Assert.InRange(scales.Max() - scales.Min(), 0.05f, 0.1f);
        Assert.Equal(1f, Item(m, "L1 S0").transform.localScale.x);

        // The running level's item, centred: back to the game without a load.
        UiInput.Click(level2);
        Assert.Equal("Ingame", ShellPlay.Ui.currentState.name);
        // The loading state is still Finished, so no load was started.
        Assert.Equal(LoadingState.State.Finished, ShellPlay.Loading.state);
        // Reopens the menu for the jump buttons.
        UiInput.Click(m.menuButton);

        // A locked jump button does nothing; the first level's scrolls to its item.
        UiInput.Click(m.jumps[2]);
        Assert.Same(level2, m.list.GetComponent<UIScrollMoveToTarget>().targetObject);
        UiInput.Click(m.jumps[0]);
        var level1 = Item(m, "L1 S0");
        Assert.Same(level1, m.list.GetComponent<UIScrollMoveToTarget>().targetObject);
        PlayUntilCentred(m);
        // Looser 15 px tolerance, because PlayUntilCentred only waits for the speed to drop under
        // 50, not for a full stop.
        Assert.Equal(960f, level1.transform.position.x, 15f);

        // Clicked once centred, the item loads its level.
        UiInput.Click(level1);
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        // The clicked item's level is loaded and Ingame shown again.
        Assert.Equal("L1 S0", ShellPlay.Group.currentScene.name);
        Assert.Equal("Ingame", ShellPlay.Ui.currentState.name);

        // Back in the menu, the item that stopped pulsing takes clicks for itself only.
        UiInput.Click(m.menuButton);
        UiInput.Click(level2);
        // Clicking level2 now only makes it the scroll target and stays in the menu. The back
        // button then returns to Ingame.
        Assert.Same(level2, m.list.GetComponent<UIScrollMoveToTarget>().targetObject);
        UiInput.Click(m.backButton);
        Assert.Equal("Ingame", ShellPlay.Ui.currentState.name);
    }

    [Fact]
    public void ClickingAnItemOffCentreFirstScrollsToIt()
    {
        Menu m = null;
        ShellPlay.Start(savedProgress: 1, levelCount: 3, levels: b => ShellPlay.BuildLevel(b, 1), onBaseScene: () => m = BuildMenu());
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        UiInput.Click(m.menuButton);
        var level1 = Item(m, "L1 S0");
        // With the second level centred, the first level's item sits one 200-wide item to the
        // left: 960 − 200 = 760.
        Assert.Equal(760f, level1.transform.position.x, 1f);
        UiInput.Click(level1);
        // The first click on an off-centre item only makes it the scroll target and leaves the
        // menu open.
        Assert.Same(level1, m.list.GetComponent<UIScrollMoveToTarget>().targetObject);
        Assert.Equal("Menu", ShellPlay.Ui.currentState.name);
        PlayUntilCentred(m);
        Assert.Equal(960f, level1.transform.position.x, 15f);
        Assert.Equal("Menu", ShellPlay.Ui.currentState.name);
        // The second click, once the item is centred, loads its level.
        UiInput.Click(level1);
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("L1 S0", ShellPlay.Group.currentScene.name);
    }
}

/// <summary>The screenshot key and the version label.</summary>
public class ShellScreenshotAndVersionTests
{
    [Fact]
    public void ScreenshotKeyWritesAPngOnTheDesktop()
    {
        // A new folder under the temp path, used as HOME. The GUID makes it unique to this run.
        var home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "shell-screenshot-" + Guid.NewGuid().ToString("N"));
        var oldHome = Environment.GetEnvironmentVariable("HOME");
        var oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        Environment.SetEnvironmentVariable("HOME", home);
        // Cleared for the run, with the old value restored in finally, so only HOME decides where
        // the desktop is.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        try
        {
            ShellPlay.Start(savedProgress: 0, onBaseScene: () => ShellPlay.Add("Screenshots").AddComponent<SimpleScreenshot>().key = KeyCode.P);
            ShellPlay.PlayUntilLoaded();
            // A home without a desktop folder yet: the screenshots go to its Desktop all the same.
            var folder = System.IO.Path.Combine(home, "Desktop", "screenshots");
            Assert.False(System.IO.Directory.Exists(folder));
            // Five frames without the key create no folder, which appears only with the first
            // screenshot.
            FrameLoop.Frames(5);
            Assert.False(System.IO.Directory.Exists(folder));

            UiInput.Key(KeyCode.P);
            var files = System.IO.Directory.GetFiles(folder);
            var file = Assert.Single(files);
            // The file name carries the capture date and time as digit groups and ends in .png.
            Assert.Matches(@"screen_\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}\.png$", file);
            var bytes = System.IO.File.ReadAllBytes(file);
            // The file starts with the first four bytes of the standard PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes.Take(4));
            // The log reports the captured size, 1920 × 1080.
            Assert.Contains(Debug.messages, m => m.message == "Capture screenshot, size: 1920 1080");
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", oldHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            // Deletes the temporary home recursively, if it was ever created.
            if (System.IO.Directory.Exists(home)) System.IO.Directory.Delete(home, true);
        }
    }

    /// <summary>
    /// Starts a shell with the given commit text, or with no commit resource when null. It then
    /// shows the menu to wake the label and returns the label's text.
    /// </summary>
    static string Label(string commit)
    {
        ShellPlay.Start(savedProgress: 0, onBaseScene: () =>
        {
            if (commit != null) Resources.Register("commit", new TextAsset(commit));
            // Set inside the callback, then put back to "1.0" once the text has been read, so
            // later tests see that version.
            Application.version = "2.3.1";
            var label = ShellPlay.Add("Version", ShellPlay.UiState("Menu").transform);
            label.AddComponent<RectTransform>();
            label.AddComponent<TMPro.TextMeshProUGUI>();
            label.AddComponent<UIVersionString>();
        });
        ShellPlay.PlayUntilLoaded();
        // The label is woken when the menu first shows.
        ObjectFSMUtils.ChangeToState(ShellPlay.UiState("Menu"));
        FrameLoop.Frames(2);
        var text = ShellPlay.UiState("Menu").transform.Find("Version").GetComponent<TMPro.TextMeshProUGUI>().text;
        Application.version = "1.0";
        return text;
    }

    [Fact]
    public void VersionLabelShowsTheVersionAndTheCommit()
    {
        // A long commit is cut to its first ten characters, a short one is shown whole, and with
        // no commit resource the label shows "0".
        Assert.Equal("2.3.1 / 9f2c41d07a", Label("9f2c41d07ab355e1c0ffee"));
        Assert.Equal("2.3.1 / 9f2c", Label("9f2c"));
        Assert.Equal("2.3.1 / 0", Label(null));
    }
}
