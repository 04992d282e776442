// Game shell tests: loading, cuts between GameScenes, level progress,
// auto reset, the UI state machine and its buttons. Each test starts the game as Unity would
// (GameHost), builds in code the objects a scene would hold for the job, plays frames through the
// stand-in's frame loop and sets pointer and key input through its Input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Starting the game and playing it, shared by the shell tests.</summary>
public static class ShellPlay
{
    public static LoadingState Loading => UiState("Loading").GetComponent<LoadingState>();
    public static ObjectFSM Ui => Object.FindObjectOfType<ObjectFSM>();
    public static GameSceneGroup Group => FirstInstance<GameSceneManager>.Object.rootScene;
    public static GameObject UiState(string name) => Ui.transform.Find(name).gameObject;

    /// <summary>
    /// Starts the game from scene 0 with the given saved progress. levels, when given, builds the
    /// level scenes in place of the host's (build index in, as the scene file would hold it).
    /// onBaseScene runs on the frame the base scene appears, after its first update: there a test
    /// adds the objects the base scene would hold for its job.
    /// </summary>
    public static void Start(int? savedProgress = 0, Action onBaseScene = null, string url = "", bool isEditor = false,
        Action<int> levels = null, int levelCount = GameHost.levelCount)
    {
        PlayerPrefs.DeleteAll();
        if (savedProgress.HasValue) PlayerPrefs.SetInt("progress", savedProgress.Value);
        GameHost.Start();
        Application.absoluteURL = url;
        Application.isEditor = isEditor;
        if (levels != null)
        {
            for (int i = 1; i <= levelCount; i++)
            {
                int buildIndex = i;
                SceneManager.RegisterScene(buildIndex, "Level " + buildIndex, () => levels(buildIndex));
            }
        }
        while (!Object.FindObjectOfType<ObjectFSM>())
        {
            if (Time.frameCount > 10) throw new Exception("scene 0 was not loaded");
            FrameLoop.Frame();
        }
        onBaseScene?.Invoke();
    }

    /// <summary>Plays frames until the current load has finished and the UI has left the loading state.</summary>
    public static int PlayUntilLoaded(int maxFrames = 400)
    {
        int frames = 0;
        for (; frames < maxFrames; frames++)
        {
            FrameLoop.Frame();
            var loading = Loading;
            if (loading && loading.state == LoadingState.State.Finished && !loading.loadRequested && Ui.currentState != loading.gameObject)
                return frames;
        }
        throw new Exception("the load did not finish in " + maxFrames + " frames");
    }

    /// <summary>
    /// A level scene as its scene file would hold it: sibling GameScenes (one cut each, named
    /// "L{buildIndex} S{k}"), the first carrying the level's entry point (localId = buildIndex - 1),
    /// the others an address filled from that marker; each with a SceneFinishedState. decorate
    /// adds the job's components to each cut.
    /// </summary>
    public static void BuildLevel(int buildIndex, int cuts, Action<GameObject, int> decorate = null, bool active = false)
    {
        for (int k = 0; k < cuts; k++)
        {
            var scene = Add($"L{buildIndex} S{k}");
            scene.SetActive(false);
            scene.AddComponent<GameScene>();
            scene.AddComponent<SceneFinishedState>();
            var address = scene.AddComponent<EntryPointAddressComponent>();
            if (k == 0)
            {
                scene.AddComponent<EntryPointMarker>();
                address.address = new EntryPointAddress { localId = buildIndex - 1, sceneId = buildIndex };
            }
            decorate?.Invoke(scene, k);
            scene.SetActive(active);
        }
    }

    /// <summary>Finishes the current cut as a gameplay condition would, and plays the frames of the cut.</summary>
    public static void FinishCurrentCut()
    {
        Group.currentScene.GetComponent<SceneFinishedState>().waitingForFinish = true;
        FrameLoop.Frames(2);
    }

    public static GameObject Add(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }
}

/// <summary>The first load picks the entry point, loads its level, fills the bar and gives way.</summary>
public class ShellFirstLoadTests : IDisposable
{
    public ShellFirstLoadTests() => AutoResetStaticState.wasAutoResetting = false;

    public void Dispose()
    {
        AutoResetStaticState.wasAutoResetting = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.isEditor = false;
        Application.absoluteURL = "";
    }

    static string EnteredLevel() => ShellPlay.Group.currentScene.name;

    [Fact]
    public void AutoResetFlagPicksTheFirstEntryBeforeUrlAndProgress()
    {
        AutoResetStaticState.wasAutoResetting = true;
        Application.platform = RuntimePlatform.WebGLPlayer;
        ShellPlay.Start(savedProgress: 1, url: "https://game.example/?scene=1");
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 1", EnteredLevel());
        Assert.Equal(1, ShellPlay.Loading.lastLoadedSceneId);
    }

    [Theory]
    [InlineData(RuntimePlatform.WebGLPlayer, false)]
    [InlineData(RuntimePlatform.LinuxPlayer, true)]
    public void UrlSceneParameterPicksTheEntryBeforeSavedProgress(RuntimePlatform platform, bool isEditor)
    {
        Application.platform = platform;
        ShellPlay.Start(savedProgress: 0, url: "https://game.example/index.html?scene=1", isEditor: isEditor);
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 2", EnteredLevel());
    }

    [Fact]
    public void UrlIsIgnoredOutsideWebAndEditor()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        ShellPlay.Start(savedProgress: 0, url: "https://game.example/index.html?scene=1");
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 1", EnteredLevel());
    }

    [Fact]
    public void ProgressAboveTheLastLevelLoadsNoLevelAndShowsTheMenu()
    {
        ShellPlay.Start(savedProgress: 5);
        ShellPlay.PlayUntilLoaded();
        Assert.False(ShellPlay.Loading.anySceneIsLoaded);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal("Menu", ShellPlay.Ui.currentState.name);
    }

    [Fact]
    public void ProgressBarFillsToOneThenTheLoadingScreenGivesWay()
    {
        var seen = new List<float>();
        RectTransform bar = null;
        ShellPlay.Start(savedProgress: 1, onBaseScene: () =>
        {
            // The loading screen's bar, as the base scene would hold it under the loading state.
            var loading = ShellPlay.UiState("Loading");
            var go = ShellPlay.Add("Loading Bar", loading.transform);
            bar = go.AddComponent<RectTransform>();
            go.AddComponent<UILoadingBar>().loadingStateObject = loading;
        });
        var loadingState = ShellPlay.Loading;
        for (int i = 0; i < 400 && ShellPlay.Ui.currentState == loadingState.gameObject; i++)
        {
            FrameLoop.Frame();
            seen.Add(bar.anchorMax.x);
        }

        Assert.Equal(LoadingState.State.Finished, loadingState.state);
        Assert.Equal(1f, loadingState.GetComponent<LoadingProgress>().progress);
        Assert.Equal(1f, seen.Last());
        Assert.Contains(seen, p => p > 0f && p < 0.25f);
        for (int i = 1; i < seen.Count; i++) Assert.True(seen[i] >= seen[i - 1], $"the bar went back at {i}: {seen[i - 1]} -> {seen[i]}");
        Assert.False(loadingState.gameObject.activeSelf);
        Assert.True(ShellPlay.UiState("Ingame").activeSelf);
        FrameLoop.Frames(2);
        Assert.Equal("Level 2", EnteredLevel());
        Assert.True(ShellPlay.Group.currentScene.gameObject.activeSelf);
        Assert.Equal(2, SceneManager.sceneCount);
    }
}

/// <summary>Cuts between the GameScenes of a level, and the next level after the last cut.</summary>
public class ShellSceneCutTests
{
    [Fact]
    public void CutLeavesAndEntersScenesThenTheNextLevelLoadsAfterTheLast()
    {
        var flags = new Dictionary<string, GameObject>();
        ShellPlay.Start(savedProgress: 0, levels: b => ShellPlay.BuildLevel(b, 3, (scene, k) =>
        {
            // Entering a cut switches a flag object on (an enter system), and each cut is tracked
            // by LevelProgress, whose leave system reports the cut's end.
            var enter = scene.AddComponent<EnterScene_SetObjectActiveState>();
            enter.targetObject = flags["Flag " + b + " " + k];
            enter.activeState = true;
            scene.AddComponent<LevelProgress>();
        }), onBaseScene: () =>
        {
            for (int b = 1; b <= 2; b++)
                for (int k = 0; k < 3; k++)
                    (flags["Flag " + b + " " + k] = ShellPlay.Add("Flag " + b + " " + k)).SetActive(false);
        });
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        var group = ShellPlay.Group;
        Assert.Equal(new[] { "L1 S0", "L1 S1", "L1 S2" }, group.scenes.Select(s => s.name));
        Assert.Equal("L1 S0", group.currentScene.name);
        Assert.True(flags["Flag 1 0"].activeSelf);

        // A runtime instance in the splash container is destroyed on leave.
        var splashes = new BasicInstantiator { prefab = FrameLoop.MakePrefab(new GameObject("Splash")) };
        var splash = InstantiatorUtils.Create(splashes, FirstInstance<SplashManager>.Object.container.transform, Vector3.zero, Quaternion.identity);
        UnityEngine.Analytics.AnalyticsEvent.sent.Clear();
        ShellPlay.FinishCurrentCut();
        Assert.Equal("L1 S1", group.currentScene.name);
        Assert.False(group.scenes[0].gameObject.activeSelf);
        Assert.True(group.scenes[1].gameObject.activeSelf);
        Assert.True(flags["Flag 1 1"].activeSelf);
        Assert.True(splash == null);
        // The left cut completed (leave system), the entered one started (enter system).
        Assert.Equal(new[] { "level_complete", "level_start" }, UnityEngine.Analytics.AnalyticsEvent.sent.Select(e => e.name));

        ShellPlay.FinishCurrentCut();
        Assert.Equal("L1 S2", group.currentScene.name);

        // After the last cut the group hands over to the loading state, which loads build scene 2.
        ShellPlay.FinishCurrentCut();
        Assert.Null(group.currentScene);
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal(2, ShellPlay.Loading.lastLoadedSceneId);
        Assert.Equal(new[] { "Base", "Level 2" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
        Assert.Equal("L2 S0", ShellPlay.Group.currentScene.name);
        Assert.True(flags["Flag 2 0"].activeSelf);
        Assert.Equal("Ingame", ShellPlay.Ui.currentState.name);
    }
}

/// <summary>Level progress raised on entering a level, and its analytics events.</summary>
public class ShellLevelProgressTests
{
    static (string name, Dictionary<string, object> parameters)[] Sent() => UnityEngine.Analytics.AnalyticsEvent.sent.ToArray();

    [Fact]
    public void EnteringRaisesProgressOnlyUpwardAndLeavingReportsCompleteOrQuit()
    {
        ShellPlay.Start(savedProgress: 0, levels: b => ShellPlay.BuildLevel(b, 2, (scene, k) =>
        {
            scene.AddComponent<LevelProgress>();
            // The second cut of level 1 unlocks the next level.
            if (b == 1 && k == 1) scene.AddComponent<ProgressOffset>().offset = 1;
        }), onBaseScene: () => ShellPlay.Add("Analytics").AddComponent<AnalyticsStart>());
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.True(UnityEngine.Analytics.Analytics.initialized);
        Assert.True(UnityEngine.Analytics.Analytics.limitUserTracking);
        // Entering level 1 (localId 0) with progress 0 starts it and unlocks nothing.
        Assert.Equal(new[] { ("level_start", 0) }, Sent().Select(e => (e.name, (int)e.parameters["level_index"])));

        UnityEngine.Analytics.AnalyticsEvent.sent.Clear();
        FrameLoop.Seconds(2);
        ShellPlay.FinishCurrentCut();
        Assert.Equal("L1 S1", ShellPlay.Group.currentScene.name);
        var sent = Sent();
        Assert.Equal(new[] { "level_complete", "level_up", "level_start" }, sent.Select(e => e.name));
        Assert.InRange((float)sent[0].parameters["seconds_played"], 2f, 2.2f);
        Assert.Equal(1, sent[1].parameters["new_level_index"]);
        FrameLoop.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("progress"));

        // Loading level 2 while level 1 runs quits it; entering level 2 (localId 1) raises nothing.
        UnityEngine.Analytics.AnalyticsEvent.sent.Clear();
        ShellPlay.Loading.entryPointAddress = new EntryPointAddress { localId = 1, sceneId = 2 };
        ObjectFSMUtils.ChangeToState(ShellPlay.Loading.gameObject);
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("L2 S0", ShellPlay.Group.currentScene.name);
        Assert.Equal(new[] { ("level_quit", 0), ("level_start", 1) }, Sent().Select(e => (e.name, (int)e.parameters["level_index"])));
        Assert.Equal(1, PlayerPrefs.GetInt("progress"));

        // Going back to level 1 does not lower the progress.
        ShellPlay.Loading.entryPointAddress = new EntryPointAddress { localId = 0, sceneId = 1 };
        ObjectFSMUtils.ChangeToState(ShellPlay.Loading.gameObject);
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("L1 S0", ShellPlay.Group.currentScene.name);
        Assert.Equal(1, PlayerPrefs.GetInt("progress"));
    }
}

/// <summary>Auto reset after the idle time reloads scene 0, whose startup enters the first level.</summary>
public class ShellAutoResetTests : IDisposable
{
    public ShellAutoResetTests() => AutoResetStaticState.wasAutoResetting = false;
    public void Dispose() => AutoResetStaticState.wasAutoResetting = false;

    static Game StartInLevel2WithAutoReset(bool blocked)
    {
        ShellPlay.Start(savedProgress: 1, onBaseScene: () =>
        {
            var autoReset = FirstInstance<AutoReset>.Object.gameObject;
            autoReset.AddComponent<EnableDisableCheck>();
            autoReset.AddComponent<ChangeUIStateWhenAutoResetting>().uiLoadingState = ShellPlay.UiState("Loading");
            if (blocked) ShellPlay.Add("Attract Loop").AddComponent<BlockAutoReset>();
        });
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 2", ShellPlay.Group.currentScene.name);
        // A touch: pressed for a few frames, then released. The idle time counts from here.
        Input.mousePosition = new Vector3(100, 100, 0);
        Input.SetMouseButton(0, true);
        FrameLoop.Frames(3);
        Input.SetMouseButton(0, false);
        FrameLoop.Frames(3);
        return Object.FindObjectOfType<Game>();
    }

    [Fact]
    public void IdleTimeReloadsSceneZeroAndStartsAtTheFirstLevel()
    {
        var game = StartInLevel2WithAutoReset(blocked: false);
        float lastTouch = Time.realtimeSinceStartup - 3 * FrameLoop.frameTime;
        FrameLoop.Seconds(9);
        Assert.False(FirstInstance<AutoReset>.Object.isResetting);
        Assert.Same(game, Object.FindObjectOfType<Game>());

        var ui = ShellPlay.Ui;
        for (int i = 0; i < 120 && !AutoResetStaticState.wasAutoResetting; i++) FrameLoop.Frame();
        Assert.True(AutoResetStaticState.wasAutoResetting);
        Assert.InRange(Time.realtimeSinceStartup - lastTouch, 10f, 10.1f);
        // The UI shows the loading screen (the next frame) while scene 0 loads again.
        FrameLoop.Frame();
        Assert.Equal("Loading", ui.currentState.name);
        FrameLoop.Frames(2);
        // Scene 0 was loaded again: a new root object, the level scene gone.
        var newGame = Object.FindObjectOfType<Game>();
        Assert.NotNull(newGame);
        Assert.NotSame(game, newGame);
        Assert.True(game == null);

        // Its startup picks entry 0 over the saved progress.
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 1", ShellPlay.Group.currentScene.name);
        Assert.Equal(1, PlayerPrefs.GetInt("progress"));
        Assert.False(FirstInstance<AutoReset>.Object.isResetting);
    }

    [Fact]
    public void BlockAutoResetKeepsTheGameRunning()
    {
        var game = StartInLevel2WithAutoReset(blocked: true);
        FrameLoop.Seconds(15);
        Assert.False(AutoResetStaticState.wasAutoResetting);
        Assert.Same(game, Object.FindObjectOfType<Game>());
        Assert.Equal("Level 2", ShellPlay.Group.currentScene.name);
    }
}

/// <summary>Scene setup, with prewarm: the scene starts already in motion.</summary>
public class ShellScenePrewarmTests
{
    [Fact]
    public void PrewarmRunsPhysicsAndFramesBeforeTheSceneIsShown()
    {
        var balls = new Dictionary<int, Rigidbody2D>();
        var clocks = new Dictionary<int, FloatValue>();
        ShellPlay.Start(savedProgress: 0, levels: b => ShellPlay.BuildLevel(b, 1, (scene, k) =>
        {
            // Level 1 prewarms 1 s of physics and 0.5 s of frames; level 2 has its prewarm switched off.
            var prewarm = scene.AddComponent<PrewarmSettings>();
            (prewarm.physicsPrewarmTime, prewarm.prewarmTime) = (1f, 0.5f);
            prewarm.enabled = b == 1;
            var ball = ShellPlay.Add("Ball", scene.transform);
            balls[b] = ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<CircleCollider2D>();
            var clock = ShellPlay.Add("Clock", scene.transform);
            clocks[b] = clock.AddComponent<FloatValue>();
            clock.AddComponent<Stopwatch>();
        }));
        var loading = ShellPlay.Loading;
        while (loading.state != LoadingState.State.Finished) FrameLoop.Frame();

        // Set up, saved and hidden until entered; the clock back to real frames.
        var scene1 = ShellPlay.Group.scenes[0];
        Assert.Equal(SceneSetupState.SetupFinished, scene1.setupState);
        Assert.False(scene1.gameObject.activeSelf);
        Assert.Equal(0, Time.captureFramerate);
        // The ball fell for the second of physics prewarm, then one fixed step (0.02 s) in each of
        // the 12 prewarm frames, and the fixed steps of the one real frame the scene was shown to
        // its scripts first: about 1.28 s, so g/2 * 1.28^2 = 8.0.
        Assert.InRange(balls[1].position.y, -8.5f, -7.5f);
        // Half a second of frames at the tick rate (24 a second), plus that one frame.
        Assert.InRange(clocks[1].value, 0.5f, 0.5f + 1.5f / 24f);

        FrameLoop.Frames(3);
        Assert.True(scene1.gameObject.activeSelf);
        Assert.True(balls[1].position.y < -4.5f);

        // Without prewarm the scene starts at rest.
        ShellPlay.Loading.entryPointAddress = new EntryPointAddress { localId = 1, sceneId = 2 };
        ObjectFSMUtils.ChangeToState(ShellPlay.Loading.gameObject);
        while (!(loading.state == LoadingState.State.Finished && ShellPlay.Group)) FrameLoop.Frame();
        Assert.InRange(balls[2].position.y, -0.1f, 0f);
        Assert.InRange(clocks[2].value, 0f, 0.05f);
    }
}

/// <summary>Per-scene state carried between cuts: angle, camera tilt, location, physics frequency.</summary>
public class ShellSceneStateTests
{
    [Fact]
    public void EachCutLoadsItsStateAndTheAngleCarriesOver()
    {
        Transform tilt = null;
        ShellPlay.Start(savedProgress: 0, levels: b => ShellPlay.BuildLevel(b, 3, (scene, k) =>
        {
            var angle = scene.AddComponent<SceneState_Angle>();
            if (k == 0)
            {
                // The first cut turns the world by 30 degrees, flat camera, inside, physics on the
                // frame tick.
                (angle.angle, angle.getAngleFromParent) = (30f, false);
                scene.AddComponent<SceneState_CameraTilt>().tilt = CameraTilt.Flat;
                scene.AddComponent<SceneState_Location>().location = Location.Inside;
                scene.AddComponent<SceneState_PhysicsFrequency>().physicsFrequency = PhysicsUpdateFrequency.FrameTick;
            }
            else if (k == 1)
            {
                // The second takes the angle over and states only its location.
                scene.AddComponent<SceneState_Location>().location = Location.Outside;
            }
            else
            {
                // The third keeps an angle of its own.
                (angle.angle, angle.getAngleFromParent) = (-10f, false);
            }
        }), onBaseScene: () =>
        {
            var camera = Camera.main.gameObject;
            tilt = camera.transform;
            camera.AddComponent<GameCameraTilt>().rotationTransform = tilt;
        });
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Frames(2);
        var group = ShellPlay.Group;
        float Angle(GameObject o) => o.GetComponent<SceneState_Angle>().angle;
        var physics = FirstInstance<PhysicsManager>.Object;
        var location = FirstInstance<LocationManager>.Object;

        Assert.Equal("L1 S0", group.currentScene.name);
        Assert.Equal(30f, Angle(group.currentScene.gameObject));
        Assert.Equal(0f, tilt.eulerAngles.x, 1e-3f);
        Assert.Equal(Location.Inside, location.currentLocation);
        Assert.Equal(PhysicsUpdateFrequency.FrameTick, physics.physicsUpdateUpdateFrequency);
        Assert.True(FirstInstance<FpsManager>.Object.limitGameFps);

        ShellPlay.FinishCurrentCut();
        Assert.Equal("L1 S1", group.currentScene.name);
        // The angle came over through the group; tilt and physics went back to their defaults.
        Assert.Equal(30f, Angle(group.gameObject));
        Assert.Equal(30f, Angle(group.currentScene.gameObject));
        Assert.Equal(315f, tilt.eulerAngles.x, 1e-3f);
        Assert.Equal(Location.Outside, location.currentLocation);
        Assert.Equal(PhysicsUpdateFrequency.FixedUpdate, physics.physicsUpdateUpdateFrequency);
        Assert.False(FirstInstance<FpsManager>.Object.limitGameFps);

        ShellPlay.FinishCurrentCut();
        Assert.Equal("L1 S2", group.currentScene.name);
        Assert.Equal(-10f, Angle(group.currentScene.gameObject));
        // A location no cut states stays as the last one set.
        Assert.Equal(Location.Outside, location.currentLocation);
    }
}
