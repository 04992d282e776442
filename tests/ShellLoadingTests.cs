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
