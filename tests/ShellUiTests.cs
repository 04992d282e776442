// Game shell jobs (part A of the shell issue), the interface: the UI state machine, buttons,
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
public static class Ui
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
        if (parent) go.transform.SetParent(parent, false);
        var rect = go.AddComponent<RectTransform>();
        rect.anchoredPosition = position;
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
        var state = Shell.Add(name, Shell.Ui.transform);
        state.SetActive(false);
        state.AddComponent<ObjectFSMState>().fsmObject = Shell.Ui.gameObject;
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
        Input.mousePosition = releaseAt ?? at;
        Input.SetMouseButton(0, false);
        FrameLoop.Frames(3);
    }

    public static void Click(GameObject button) => Click(button.transform.position);

    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        FrameLoop.Frame();
        Input.SetKey(key, false);
        FrameLoop.Frame();
    }
}

/// <summary>A8: the UI state machine, and what entering a state sets.</summary>
public class ShellUiStateTests
{
    [Fact]
    public void EnteringAStateSetsTimeScaleInputMouseAndMixerSnapshot()
    {
        var mixer = new AudioMixer();
        AudioMixerSnapshot Snapshot() => new AudioMixerSnapshot { audioMixer = mixer };
        GameObject pause = null, pauseButton = null, resumeButton = null;
        AudioMixerSnapshot ingameMix = Snapshot(), pauseMix = Snapshot();
        Shell.Start(savedProgress: 0, onBaseScene: () =>
        {
            var ingame = Shell.UiState("Ingame");
            pause = Ui.State("Pause");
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
            pauseButton = Ui.Button("Pause Button", ingame.transform, new Vector2(1800, 1000), typeof(ChangeStateOnClick));
            pauseButton.GetComponent<ChangeStateOnClick>().targetState = pause;
            resumeButton = Ui.Button("Resume Button", pause.transform, new Vector2(960, 540), typeof(ChangeStateOnClick));
            resumeButton.GetComponent<ChangeStateOnClick>().targetState = ingame;
        });
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        var inputManager = FirstInstance<InputManager>.Object;
        Assert.Equal("Ingame", Shell.Ui.currentState.name);
        Assert.Equal((1f, true, false, ingameMix, 0.5f), (Time.timeScale, inputManager.enableInput, Cursor.visible, mixer.transitionSnapshots[0], mixer.transitionTime));

        Ui.Click(pauseButton);
        Assert.Equal("Pause", Shell.Ui.currentState.name);
        Assert.True(pause.activeSelf);
        Assert.False(Shell.UiState("Ingame").activeSelf);
        Assert.Equal((0f, false, true, pauseMix, 0.25f), (Time.timeScale, inputManager.enableInput, Cursor.visible, mixer.transitionSnapshots[0], mixer.transitionTime));
        // Paused: game time stands still while frames play.
        float time = Time.time;
        FrameLoop.Frames(10);
        Assert.Equal(time, Time.time);

        Ui.Click(resumeButton);
        Assert.Equal("Ingame", Shell.Ui.currentState.name);
        Assert.False(pause.activeSelf);
        Assert.Equal((1f, true, false, ingameMix), (Time.timeScale, inputManager.enableInput, Cursor.visible, mixer.transitionSnapshots[0]));
    }
}

/// <summary>A9: clicks, toggles, touches and keys reaching ButtonClickState (read here by web link buttons).</summary>
public class ShellButtonInputTests : IDisposable
{
    public void Dispose() => Application.platform = RuntimePlatform.LinuxPlayer;

    static GameObject canvas;

    /// <summary>Starts the game in its first level with a canvas in the base scene.</summary>
    static void StartWithCanvas(Action<Transform> buttons)
    {
        Shell.Start(savedProgress: 0, onBaseScene: () =>
        {
            canvas = Shell.Add("Canvas");
            buttons(canvas.transform);
        });
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Application.openedUrls.Clear();
    }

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
            a = Link(Ui.Button("A", c, new Vector2(200, 200), typeof(UIButton_WebLink)), "a");
            b = Link(Ui.Button("B", c, new Vector2(400, 200), typeof(UIButton_WebLink)), "b");
        });
        Ui.Click(a);
        Assert.Equal(new[] { "a" }, Application.openedUrls);
        // Held for many frames: still one click, on release.
        Input.mousePosition = b.transform.position;
        Input.SetMouseButton(0, true);
        FrameLoop.Frames(10);
        Assert.Equal(new[] { "a" }, Application.openedUrls);
        Input.SetMouseButton(0, false);
        FrameLoop.Frames(2);
        Assert.Equal(new[] { "a", "b" }, Application.openedUrls);
        // Pressed on one button and released on the other, or on nothing: no click.
        Ui.Click(a.transform.position, b.transform.position);
        Ui.Click(a.transform.position, new Vector2(1000, 1000));
        Ui.Click(new Vector2(1000, 1000));
        Assert.Equal(2, Application.openedUrls.Count);
        // A button that is not interactable, or inactive, is not clicked.
        a.GetComponent<Button>().interactable = false;
        Ui.Click(a);
        b.SetActive(false);
        Ui.Click(b);
        Assert.Equal(2, Application.openedUrls.Count);
    }

    [Fact]
    public void ToggleClickFlipsItAndClicks()
    {
        GameObject toggle = null, target = null;
        StartWithCanvas(c =>
        {
            target = Shell.Add("Sound Icon");
            toggle = Shell.Add("Toggle", c);
            toggle.SetActive(false);
            toggle.AddComponent<RectTransform>().anchoredPosition = new Vector2(300, 300);
            toggle.AddComponent<Image>();
            toggle.AddComponent<Toggle>();
            toggle.AddComponent<ButtonClickState>();
            toggle.AddComponent<UIToggleClickedEvent>();
            toggle.AddComponent<UIButton_WebLink>().url = "toggled";
            toggle.AddComponent<UIToggle_SetObjectActive>().targetObject = target;
            toggle.SetActive(true);
        });
        // The toggle starts off, so its object is switched off (A12 toggle object).
        Assert.False(target.activeSelf);
        Ui.Click(toggle);
        Assert.True(toggle.GetComponent<Toggle>().isOn);
        Assert.True(target.activeSelf);
        Assert.Equal(new[] { "toggled" }, Application.openedUrls);
        Ui.Click(toggle);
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
            touched = Link(Ui.Button("Touched", c, new Vector2(500, 500), typeof(UIButton_WebLink), typeof(UIButtonTouchedEvent)), "touched");
            Object.DestroyImmediate(touched.GetComponent<UIButtonClickedEvent>());
        });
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
        Touch(TouchPhase.Ended, touched.transform.position);
        Input.touches.Clear();
        FrameLoop.Frame();
        Assert.Single(Application.openedUrls);
        // Down elsewhere, then slid onto the button.
        Touch(TouchPhase.Began, new Vector2(100, 100));
        Touch(TouchPhase.Moved, touched.transform.position);
        Touch(TouchPhase.Ended, touched.transform.position);
        Assert.Equal(2, Application.openedUrls.Count);
        Input.touches.Clear();
        FrameLoop.Frame();
        // The mouse pressed on it clicks too.
        Input.mousePosition = touched.transform.position;
        Input.SetMouseButton(0, true);
        FrameLoop.Frame();
        Input.SetMouseButton(0, false);
        FrameLoop.Frame();
        Assert.Equal(3, Application.openedUrls.Count);
    }

    [Fact]
    public void KeyClicksItsButtonOncePerPressAndEscapeIsBlockedOnWebAndByTheTickManager()
    {
        GameObject space = null, escape = null;
        StartWithCanvas(c =>
        {
            space = Link(Ui.Button("Space", c, new Vector2(100, 900), typeof(UIButton_WebLink), typeof(ClickButtonWithKeyboard)), "space");
            escape = Link(Ui.Button("Escape", c, new Vector2(300, 900), typeof(UIButton_WebLink), typeof(ClickButtonWithKeyboard)), "escape");
            escape.GetComponent<ClickButtonWithKeyboard>().key = KeyCode.Escape;
        });
        Input.SetKey(KeyCode.Space, true);
        FrameLoop.Frames(5);
        Input.SetKey(KeyCode.Space, false);
        FrameLoop.Frame();
        Assert.Equal(new[] { "space" }, Application.openedUrls);
        Ui.Key(KeyCode.Escape);
        Assert.Equal(new[] { "space", "escape" }, Application.openedUrls);

        // Not while the button cannot be used.
        space.GetComponent<Button>().interactable = false;
        Ui.Key(KeyCode.Space);
        Assert.Equal(2, Application.openedUrls.Count);

        // Fast-forwarding (the editor's F key) makes the tick manager block Escape.
        FirstInstance<FrameTickManager>.Object.fastForward = true;
        Ui.Key(KeyCode.Escape);
        Assert.True(FirstInstance<FrameTickManager>.Object.blockEscape);
        FirstInstance<FrameTickManager>.Object.fastForward = false;
        Application.platform = RuntimePlatform.WebGLPlayer;
        FrameLoop.Frame();
        Ui.Key(KeyCode.Escape);
        Assert.Equal(2, Application.openedUrls.Count);
    }

    [Fact]
    public void TypedDebugKeySequenceClicks()
    {
        StartWithCanvas(c =>
        {
            var debug = Link(Ui.Button("Debug", c, new Vector2(100, 100), typeof(UIButton_WebLink)), "debug");
            debug.AddComponent<ClickButtonDebugKeySequence>();
        });
        void Type(string text)
        {
            foreach (var ch in text) Ui.Key((KeyCode)Enum.Parse(typeof(KeyCode), ch.ToString(), true));
        }
        Type("debugke");
        Assert.Empty(Application.openedUrls);
        Type("y");
        Assert.Equal(new[] { "debug" }, Application.openedUrls);
        // A wrong key starts the sequence over.
        Type("debxugkey");
        Assert.Single(Application.openedUrls);
        Type("debugkey");
        Assert.Equal(2, Application.openedUrls.Count);
    }

    [Fact]
    public void ThreeFingersHeldForFiveSecondsClickOnce()
    {
        StartWithCanvas(c =>
        {
            var debug = Link(Ui.Button("Debug", c, new Vector2(100, 100), typeof(UIButton_WebLink)), "three fingers");
            debug.AddComponent<TouchDebugInput>();
        });
        Input.touches.Clear();
        for (int i = 0; i < 3; i++) Input.touches.Add(new Touch { fingerId = i, phase = TouchPhase.Stationary, position = new Vector2(1500 + 50 * i, 500) });
        FrameLoop.Seconds(4.5f);
        Assert.Empty(Application.openedUrls);
        FrameLoop.Seconds(1f);
        Assert.Equal(new[] { "three fingers" }, Application.openedUrls);
        FrameLoop.Seconds(6f);
        Assert.Single(Application.openedUrls);
        // Two fingers are not enough.
        Input.touches.RemoveAt(2);
        FrameLoop.Seconds(6f);
        Input.touches.Clear();
        FrameLoop.Frame();
        Assert.Single(Application.openedUrls);
    }
}

/// <summary>A10 quit, A11 web link, A12 the utility buttons.</summary>
public class ShellUtilityButtonTests
{
    static GameObject canvas;

    static void Start(int savedProgress, Action<Transform> buttons, Action<int> levels = null)
    {
        Shell.Start(savedProgress: savedProgress, levels: levels, onBaseScene: () =>
        {
            canvas = Shell.Add("Canvas");
            buttons(canvas.transform);
        });
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
    }

    [Fact]
    public void QuitButtonQuitsTheApplication()
    {
        GameObject quit = null;
        Start(0, c => quit = Ui.Button("Quit", c, new Vector2(100, 100), typeof(QuitOnClick)));
        Assert.Equal(0, Application.quitCount);
        Ui.Click(quit);
        Assert.Equal(1, Application.quitCount);
        Assert.Contains(Debug.messages, m => m.message.Contains("Quit application"));
    }

    [Fact]
    public void WebLinkButtonOpensItsUrl()
    {
        GameObject studio = null, shop = null;
        Start(0, c =>
        {
            studio = Ui.Button("Studio", c, new Vector2(100, 100), typeof(UIButton_WebLink));
            shop = Ui.Button("Shop", c, new Vector2(300, 100), typeof(UIButton_WebLink));
            shop.GetComponent<UIButton_WebLink>().url = "https://shop.example/game";
        });
        Ui.Click(studio);
        Ui.Click(shop);
        Assert.Equal(new[] { "https://studio.example", "https://shop.example/game" }, Application.openedUrls);
    }

    [Fact]
    public void SetProgressAndResetAllWriteAndWipeTheSavedProgress()
    {
        GameObject unlock = null, reset = null;
        Start(0, c =>
        {
            unlock = Ui.Button("Unlock All", c, new Vector2(100, 100), typeof(UIButton_SetProgress));
            unlock.GetComponent<UIButton_SetProgress>().progress = 7;
            reset = Ui.Button("Reset All", c, new Vector2(300, 100), typeof(UIButton_ResetAll));
        });
        var progress = FirstInstance<GameSettings>.Object.progress;
        PlayerPrefs.SetString("other", "kept until reset");
        Ui.Click(unlock);
        Assert.Equal(7, GameSettingsUtils.GetInt(progress));
        Assert.Equal(7, PlayerPrefs.GetInt("progress"));

        Ui.Click(reset);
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
            skip = Ui.Button("Skip", c, new Vector2(100, 100), typeof(UIButton_SkipCurrentScene));
            next = Ui.Button("Next", c, new Vector2(300, 100), typeof(UIButton_LoadNextScene), typeof(GameSceneReference));
        }, levels: b => Shell.BuildLevel(b, 3));
        Assert.Equal("L1 S0", Shell.Group.currentScene.name);
        Ui.Click(skip);
        Assert.Equal("L1 S1", Shell.Group.currentScene.name);
        // The next-scene button finishes the scene it points at (as a scene's own button would).
        next.GetComponent<GameSceneReference>().sceneObject = Shell.Group.currentScene.gameObject;
        Ui.Click(next);
        FrameLoop.Frame();
        Assert.Equal("L1 S2", Shell.Group.currentScene.name);
    }

    [Fact]
    public void UnloadButtonEndsTheLastLevelAndShowsTheCredits()
    {
        GameObject unload = null, credits = null;
        Start(1, c =>
        {
            credits = Ui.State("Credits");
            Shell.Loading.GetComponent<UIStateLoading>().creditsState = credits;
            unload = Ui.Button("End", c, new Vector2(100, 100), typeof(UIButton_Unload), typeof(GameSceneReference));
            unload.GetComponent<UIButton_Unload>().showCredits = true;
        }, levels: b => Shell.BuildLevel(b, 2));
        Assert.Equal("L2 S0", Shell.Group.currentScene.name);
        unload.GetComponent<GameSceneReference>().sceneObject = Shell.Group.currentScene.gameObject;
        Ui.Click(unload);
        for (int i = 0; i < 100 && Shell.Ui.currentState != credits; i++) FrameLoop.Frame();
        Assert.Equal("Credits", Shell.Ui.currentState.name);
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.sceneCount);
        Assert.Null(FirstInstance<GameSceneManager>.Object.rootScene);
        Assert.False(Shell.Loading.anySceneIsLoaded);
    }

    [Fact]
    public void ToggleObjectButtonSwitchesItsObject()
    {
        GameObject toggle = null, help = null;
        Start(0, c =>
        {
            help = Shell.Add("Help");
            toggle = Ui.Button("Help Button", c, new Vector2(100, 100), typeof(UIButton_ToggleObjectActive));
            toggle.GetComponent<UIButton_ToggleObjectActive>().targetObject = help;
        });
        Ui.Click(toggle);
        Assert.False(help.activeSelf);
        Ui.Click(toggle);
        Assert.True(help.activeSelf);
    }
}
