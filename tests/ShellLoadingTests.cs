// Game shell jobs (part A of the shell issue): loading, cuts between GameScenes, level progress,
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
public static class Shell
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

/// <summary>A1: the first load picks the entry point, loads its level, fills the bar and gives way.</summary>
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

    static string EnteredLevel() => Shell.Group.currentScene.name;

    [Fact]
    public void AutoResetFlagPicksTheFirstEntryBeforeUrlAndProgress()
    {
        AutoResetStaticState.wasAutoResetting = true;
        Application.platform = RuntimePlatform.WebGLPlayer;
        Shell.Start(savedProgress: 1, url: "https://game.example/?scene=1");
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 1", EnteredLevel());
        Assert.Equal(1, Shell.Loading.lastLoadedSceneId);
    }

    [Theory]
    [InlineData(RuntimePlatform.WebGLPlayer, false)]
    [InlineData(RuntimePlatform.LinuxPlayer, true)]
    public void UrlSceneParameterPicksTheEntryBeforeSavedProgress(RuntimePlatform platform, bool isEditor)
    {
        Application.platform = platform;
        Shell.Start(savedProgress: 0, url: "https://game.example/index.html?scene=1", isEditor: isEditor);
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 2", EnteredLevel());
    }

    [Fact]
    public void UrlIsIgnoredOutsideWebAndEditor()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        Shell.Start(savedProgress: 0, url: "https://game.example/index.html?scene=1");
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 1", EnteredLevel());
    }

    [Fact]
    public void ProgressAboveTheLastLevelLoadsNoLevelAndShowsTheMenu()
    {
        Shell.Start(savedProgress: 5);
        Shell.PlayUntilLoaded();
        Assert.False(Shell.Loading.anySceneIsLoaded);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal("Menu", Shell.Ui.currentState.name);
    }

    [Fact]
    public void ProgressBarFillsToOneThenTheLoadingScreenGivesWay()
    {
        var seen = new List<float>();
        RectTransform bar = null;
        Shell.Start(savedProgress: 1, onBaseScene: () =>
        {
            // The loading screen's bar, as the base scene would hold it under the loading state.
            var loading = Shell.UiState("Loading");
            var go = Shell.Add("Loading Bar", loading.transform);
            bar = go.AddComponent<RectTransform>();
            go.AddComponent<UILoadingBar>().loadingStateObject = loading;
        });
        var loadingState = Shell.Loading;
        for (int i = 0; i < 400 && Shell.Ui.currentState == loadingState.gameObject; i++)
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
        Assert.True(Shell.UiState("Ingame").activeSelf);
        FrameLoop.Frames(2);
        Assert.Equal("Level 2", EnteredLevel());
        Assert.True(Shell.Group.currentScene.gameObject.activeSelf);
        Assert.Equal(2, SceneManager.sceneCount);
    }
}

/// <summary>A2: cuts between the GameScenes of a level, and the next level after the last cut.</summary>
public class ShellSceneCutTests
{
    [Fact]
    public void CutLeavesAndEntersScenesThenTheNextLevelLoadsAfterTheLast()
    {
        var flags = new Dictionary<string, GameObject>();
        Shell.Start(savedProgress: 0, levels: b => Shell.BuildLevel(b, 3, (scene, k) =>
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
                    (flags["Flag " + b + " " + k] = Shell.Add("Flag " + b + " " + k)).SetActive(false);
        });
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        var group = Shell.Group;
        Assert.Equal(new[] { "L1 S0", "L1 S1", "L1 S2" }, group.scenes.Select(s => s.name));
        Assert.Equal("L1 S0", group.currentScene.name);
        Assert.True(flags["Flag 1 0"].activeSelf);

        // A runtime instance in the splash container is destroyed on leave.
        var splashes = new BasicInstantiator { prefab = FrameLoop.MakePrefab(new GameObject("Splash")) };
        var splash = InstantiatorUtils.Create(splashes, FirstInstance<SplashManager>.Object.container.transform, Vector3.zero, Quaternion.identity);
        UnityEngine.Analytics.AnalyticsEvent.sent.Clear();
        Shell.FinishCurrentCut();
        Assert.Equal("L1 S1", group.currentScene.name);
        Assert.False(group.scenes[0].gameObject.activeSelf);
        Assert.True(group.scenes[1].gameObject.activeSelf);
        Assert.True(flags["Flag 1 1"].activeSelf);
        Assert.True(splash == null);
        // The left cut completed (leave system), the entered one started (enter system).
        Assert.Equal(new[] { "level_complete", "level_start" }, UnityEngine.Analytics.AnalyticsEvent.sent.Select(e => e.name));

        Shell.FinishCurrentCut();
        Assert.Equal("L1 S2", group.currentScene.name);

        // After the last cut the group hands over to the loading state, which loads build scene 2.
        Shell.FinishCurrentCut();
        Assert.Null(group.currentScene);
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal(2, Shell.Loading.lastLoadedSceneId);
        Assert.Equal(new[] { "Base", "Level 2" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
        Assert.Equal("L2 S0", Shell.Group.currentScene.name);
        Assert.True(flags["Flag 2 0"].activeSelf);
        Assert.Equal("Ingame", Shell.Ui.currentState.name);
    }
}

/// <summary>A5: level progress raised on entering a level, and its analytics events.</summary>
public class ShellLevelProgressTests
{
    static (string name, Dictionary<string, object> parameters)[] Sent() => UnityEngine.Analytics.AnalyticsEvent.sent.ToArray();

    [Fact]
    public void EnteringRaisesProgressOnlyUpwardAndLeavingReportsCompleteOrQuit()
    {
        Shell.Start(savedProgress: 0, levels: b => Shell.BuildLevel(b, 2, (scene, k) =>
        {
            scene.AddComponent<LevelProgress>();
            // The second cut of level 1 unlocks the next level.
            if (b == 1 && k == 1) scene.AddComponent<ProgressOffset>().offset = 1;
        }), onBaseScene: () => Shell.Add("Analytics").AddComponent<AnalyticsStart>());
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.True(UnityEngine.Analytics.Analytics.initialized);
        Assert.True(UnityEngine.Analytics.Analytics.limitUserTracking);
        // Entering level 1 (localId 0) with progress 0 starts it and unlocks nothing.
        Assert.Equal(new[] { ("level_start", 0) }, Sent().Select(e => (e.name, (int)e.parameters["level_index"])));

        UnityEngine.Analytics.AnalyticsEvent.sent.Clear();
        FrameLoop.Seconds(2);
        Shell.FinishCurrentCut();
        Assert.Equal("L1 S1", Shell.Group.currentScene.name);
        var sent = Sent();
        Assert.Equal(new[] { "level_complete", "level_up", "level_start" }, sent.Select(e => e.name));
        Assert.InRange((float)sent[0].parameters["seconds_played"], 2f, 2.2f);
        Assert.Equal(1, sent[1].parameters["new_level_index"]);
        FrameLoop.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("progress"));

        // Loading level 2 while level 1 runs quits it; entering level 2 (localId 1) raises nothing.
        UnityEngine.Analytics.AnalyticsEvent.sent.Clear();
        Shell.Loading.entryPointAddress = new EntryPointAddress { localId = 1, sceneId = 2 };
        ObjectFSMUtils.ChangeToState(Shell.Loading.gameObject);
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("L2 S0", Shell.Group.currentScene.name);
        Assert.Equal(new[] { ("level_quit", 0), ("level_start", 1) }, Sent().Select(e => (e.name, (int)e.parameters["level_index"])));
        Assert.Equal(1, PlayerPrefs.GetInt("progress"));

        // Going back to level 1 does not lower the progress.
        Shell.Loading.entryPointAddress = new EntryPointAddress { localId = 0, sceneId = 1 };
        ObjectFSMUtils.ChangeToState(Shell.Loading.gameObject);
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("L1 S0", Shell.Group.currentScene.name);
        Assert.Equal(1, PlayerPrefs.GetInt("progress"));
    }
}

/// <summary>A6: auto reset after the idle time reloads scene 0, whose startup enters the first level.</summary>
public class ShellAutoResetTests : IDisposable
{
    public ShellAutoResetTests() => AutoResetStaticState.wasAutoResetting = false;
    public void Dispose() => AutoResetStaticState.wasAutoResetting = false;

    static Game StartInLevel2WithAutoReset(bool blocked)
    {
        Shell.Start(savedProgress: 1, onBaseScene: () =>
        {
            var autoReset = FirstInstance<AutoReset>.Object.gameObject;
            autoReset.AddComponent<EnableDisableCheck>();
            autoReset.AddComponent<ChangeUIStateWhenAutoResetting>().uiLoadingState = Shell.UiState("Loading");
            if (blocked) Shell.Add("Attract Loop").AddComponent<BlockAutoReset>();
        });
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 2", Shell.Group.currentScene.name);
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
        FrameLoop.Seconds(9);
        Assert.False(FirstInstance<AutoReset>.Object.isResetting);
        Assert.Same(game, Object.FindObjectOfType<Game>());

        FrameLoop.Seconds(1.5f);
        Assert.True(AutoResetStaticState.wasAutoResetting);
        FrameLoop.Frames(3);
        // Scene 0 was loaded again: a new root object, the level scene gone.
        var newGame = Object.FindObjectOfType<Game>();
        Assert.NotNull(newGame);
        Assert.NotSame(game, newGame);
        Assert.True(game == null);

        // Its startup picks entry 0 over the saved progress.
        Shell.PlayUntilLoaded();
        FrameLoop.Frames(2);
        Assert.Equal("Level 1", Shell.Group.currentScene.name);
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
        Assert.Equal("Level 2", Shell.Group.currentScene.name);
    }
}
