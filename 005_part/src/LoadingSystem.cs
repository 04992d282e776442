/*
 * Runs a load as a coroutine on the LoadingState object whenever loadRequested is set. The first
 * load also runs StartupSequence, which loads the base scenes, scans every later build scene for
 * entry points and picks a start entry point from an auto reset, the URL or saved progress. Each
 * load then turns off input and audio, leaves and unloads the previous game scenes, and loads the
 * entry point's scene additively. It then sets up every GameScene in sibling order while filling
 * LoadingProgress, and builds a GameSceneGroup whose requested next scene is the entry point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSystem : UpdateSystem
{
	/// <summary>
	/// Because this static field is named Debug, the Debug.Log calls in this class go to this
	/// logger rather than to UnityEngine.Debug.
	/// </summary>
	private static AdvancedLog Debug = new AdvancedLog("")
	{
		mode = AdvancedLog.Mode.Verbose,
		prefix = "Loading"
	};

	public override void OnUpdate()
	{
		ForEach((LoadingState obj, LoadingProgress progress) =>
		{
			// One coroutine starts per request; the flag is cleared right after, so the next
			// update does not start another one.
			if (!obj.loadRequested)
				return;

			var sceneList = FirstInstance<SceneList>.Object;
			obj.StartCoroutine(LoadSequence(obj, progress, sceneList));
			obj.loadRequested = false;
		});
	}

	static IEnumerator LoadSequence(LoadingState loadState, LoadingProgress progress, SceneList sceneList)
	{
		// handle multiple load starts
		if (loadState.state == LoadingState.State.Loading)
		{
			// A second request that arrives while the state is Loading ends here with an
			// exception, before the state or progress is touched.
			throw new UnityException("already loading, can't load again");
		}

		loadState.state = LoadingState.State.Loading;
		progress.progress = 0f;

		StartupState startupState = FirstInstance<StartupState>.Object;

		if (startupState.state == StartupState.State.NotStarted)
		{
			// Startup fills the first quarter of the bar, from 0 to 0.25.
			yield return startupState.StartCoroutine(StartupSequence(startupState, progress, sceneList, 0.00f, 0.25f));

			if (startupState.entryPointAddress.localId == -1)
			{
				// first scene is the menu. Set progress to 100%
				progress.progress = 1f;
			}

			// Takes over startup's choice. Later loads need entryPointAddress set by whoever
			// requests them, because the end of this sequence resets it.
			loadState.entryPointAddress = startupState.entryPointAddress;
		}

		var inputManager = FirstInstance<InputManager>.Object;

		// Input and audio stay off through unloading and setup; they are turned back on near the
		// end.
		inputManager.enableInput = false;
		FirstInstance<AudioSystemManager>.Object.isAudioEnabled = false;

		// remove current game scene
		if (FirstInstance<GameSceneManager>.Object.rootScene)
		{
			if (FirstInstance<GameSceneManager>.Object.rootScene.currentScene)
			{
				FirstInstance<GameSceneManager>.Object.rootScene.nextScene = null;
				FirstInstance<GameSceneManager>.Object.rootScene.isNextSceneRequested = false;

				GameSceneGroupUtils.LeaveCurrentScene(FirstInstance<GameSceneManager>.Object.rootScene);
			}

			FirstInstance<GameSceneManager>.Object.rootScene = null;
		}

		// Cleanup and unloading run only from the second load on; the first load just records that
		// it has happened.
		if (loadState.firstStartCompleted)
		{
			// cleanup

			CharacterManagerUtils.Cleanup(FirstInstance<CharacterManager>.Object);
			AudioAtmoSelectorUtils.Cleanup(FirstInstance<AudioAtmoSelector>.Object);


			// Unloads from the last scene down to baseSceneCount, so the base scenes stay and the
			// indices still to visit don't shift. With 5 open scenes and baseSceneCount 2, indices
			// 4, 3 and 2 are unloaded.
			for (int i = SceneManager.sceneCount - 1; i >= sceneList.baseSceneCount; i--)
			{
				var scene = SceneManager.GetSceneAt(i);

				Debug.Log("unload " + scene.name);

				yield return SceneManager.UnloadSceneAsync(scene);
			}

			yield return null;
		}
		else
		{
			loadState.firstStartCompleted = true;
		}


		{
			System.GC.Collect(); // save some time?
		}

		// don't load a new scene if there are already some open
		if (SceneManager.sceneCount == sceneList.baseSceneCount)
		{
			// Loading the scene moves the bar by at most 0.1 from its current value, e.g. from
			// 0.25 to 0.35 after startup, using asyncOp.progress as the factor.
			var tempStartProgress = progress.progress;
			var tempEndProgress = Mathf.Min(1f, tempStartProgress + 0.1f);

			// load new scene
			{
				// Only a positive build index is loaded as the entry point's scene; 0 or below
				// loads nothing.
				if (loadState.entryPointAddress.sceneId > 0)
				{
					Debug.Log("load entry point '" + SceneUtility.GetScenePathByBuildIndex(loadState.entryPointAddress.sceneId) + "'");

					AsyncOperation asyncOp = SceneManager.LoadSceneAsync(loadState.entryPointAddress.sceneId, LoadSceneMode.Additive);

					while (!asyncOp.isDone)
					{
						progress.progress = Mathf.Lerp(tempStartProgress, tempEndProgress, asyncOp.progress);

						yield return null;
					}
				}
				else
				{
					Debug.Log(string.Format("scene id is {0}, don't load", loadState.entryPointAddress.sceneId));
				}
			}
		}
		else
		{
			Debug.Log(string.Format("{0} scenes already loaded. Not loading new scene.", SceneManager.sceneCount));
		}

		Debug.Log("wait one");
		yield return null;

		// One frame later, collects the GameScene objects of the open scenes and sorts them by
		// sibling order; that order decides which scenes count as coming before the entry point.
		SceneUtils.FindAllObjects(loadState.allScenes);
		SiblingIndexUtils.SortBySiblingId(loadState.allScenes);
		Debug.Log(string.Format("{0} game scenes found.", loadState.allScenes.Count));

		if (loadState.entryPointAddress.localId != -1)
		{
			// Looks for the first scene with an EntryPointMarker whose address has the requested
			// localId; if none matches, ignoreId stays −1 and no scene is removed.
			var ignoreId = -1;
			for (int i = 0; i < loadState.allScenes.Count; i++)
			{
				if (loadState.allScenes[i].GetComponent<EntryPointMarker>())
				{
					if (loadState.allScenes[i].GetComponent<EntryPointAddressComponent>().address.localId == loadState.entryPointAddress.localId)
					{
						ignoreId = i;
						break;
					}
				}
			}

			Debug.Log(string.Format("Ignore scenes until id {0}", ignoreId));
			// remove anything before ignoreId
			for (int i = ignoreId - 1; i >= 0; i--)
			{
				// Removes from high to low index so the lower indices stay valid. With ignoreId 3,
				// indices 2, 1 and 0 go and the entry scene becomes index 0.
				loadState.allScenes.RemoveAt(i);
			}
		}

		{
			// Runs the before-load group once, synchronously, before any scene is set up.
			SystemsPool.active.GetOrCreateSystem<BeforeLoadSystemsGroup>().OnUpdate();

			var tempProgressStart = progress.progress;

			// 'initialize' all graph scenes
			for (int i = 0; i < loadState.allScenes.Count; i++)
			{
				// Progress is set before each scene's setup and runs from the current value toward
				// 1. With 4 scenes and a start of 0.35, the steps are 0.35, 0.51, 0.68 and 0.84.
				progress.progress = Mathf.Lerp(tempProgressStart, 1, (float)i / loadState.allScenes.Count);
				yield return null;

				var scene = loadState.allScenes[i];

				// very early nodes are active by default and won't call any Onload system
				yield return loadState.StartCoroutine(GameSceneGroupUtils.SetupCoroutine(scene));
			}

			// Every scene is set up: the bar is full.
			progress.progress = 1f;
		}


		{
			yield return null;
			System.GC.Collect(); // save some time?
		}

		FirstInstance<InputManager>.Object.enableInput = true;
		FirstInstance<AudioSystemManager>.Object.isAudioEnabled = true;

		// Stays false unless a scene group is built and a scene to enter is found.
		loadState.anySceneIsLoaded = false;
		if (loadState.allScenes.Count > 0)
		{
			// Builds the root group: every collected scene, in sorted order, gets this group as
			// its sceneGroup, and the group keeps a reference to the loading object.
			var scenesRoot = new GameObject("scenes");
			scenesRoot.transform.SetAsFirstSibling();
			SceneManager.MoveGameObjectToScene(scenesRoot, loadState.allScenes[0].gameObject.scene);

			scenesRoot.AddComponent<SceneState_Angle>();
			var gameSceneGroup = scenesRoot.AddComponent<GameSceneGroup>();
			gameSceneGroup.loadingState = loadState.gameObject;
			gameSceneGroup.scenes = new List<GameScene>();
			gameSceneGroup.scenes.AddRangeNonAlloc(loadState.allScenes);

			for (int i = 0; i < gameSceneGroup.scenes.Count; i++)
			{
				gameSceneGroup.scenes[i].sceneGroup = gameSceneGroup;
			}

			FirstInstance<GameSceneManager>.Object.rootScene = gameSceneGroup;

			// Starts as the first remaining scene and is replaced by the entry point marker's
			// object when one is found.
			GameObject enterScene =
				FirstInstance<GameSceneManager>.Object.rootScene.scenes[0].gameObject;

			if (loadState.entryPointAddress.localId != -1)
			{
				var entryPoint = EntryPointManagerUtils.FindEntryPointMarkerObject(loadState.entryPointAddress);
				if (entryPoint != null)
				{
					enterScene = entryPoint;
					Debug.Log(string.Format("Entry point '{0}' found. Scene object:'{1}'",
						entryPoint.name, enterScene ? enterScene.name : "(not found)"));
				}
				else
				{
					Debug.LogWarning(string.Format("Entry point for '{0}' not found", loadState.entryPointAddress));
				}
			}

			if (enterScene)
			{
				FirstInstance<GameSceneManager>.Object.rootScene.isNextSceneRequested = true;
				// Only requests the switch on the group; entering the scene is not done here.
				FirstInstance<GameSceneManager>.Object.rootScene.nextScene = enterScene.GetComponent<GameScene>();
				loadState.anySceneIsLoaded = true;
			}
		}
		// Records the loaded scene id and resets the address, so a later request has to set its
		// own.
		loadState.lastLoadedSceneId = loadState.entryPointAddress.sceneId;
		loadState.entryPointAddress = EntryPointAddress.NoAddress;
		loadState.state = LoadingState.State.Finished;
	}

	/// <summary>
	/// Loads any missing base scenes, gathers entry points and chooses the start entry point. It
	/// spreads progress over startProgress to endProgress: the first half covers the base scenes
	/// and the second half the entry point scan.
	/// </summary>
	static IEnumerator StartupSequence(
		StartupState uiStateStartup,
		LoadingProgress progress,
		SceneList sceneList,
		float startProgress,
		float endProgress)
	{
		uiStateStartup.state = StartupState.State.Starting;

		yield return null;

		if (SceneManager.sceneCount < sceneList.baseSceneCount)
		{
			int scenesToLoad = sceneList.baseSceneCount - SceneManager.sceneCount;
			int loadedSceneCount = 0;

			// Loads build indices from the current scene count up to baseSceneCount − 1, so the
			// base scenes are the first entries of the build list. Example: 1 open scene and
			// baseSceneCount 2 give scenesToLoad 1; at asyncOp.progress 0.5, t1 is 0.25, and with
			// the range 0 to 0.25 the bar shows 0.0625.
			for (int i = SceneManager.sceneCount; i < sceneList.baseSceneCount; i++)
			{
				AsyncOperation asyncOp = SceneManager.LoadSceneAsync(i, LoadSceneMode.Additive);
				while (!asyncOp.isDone)
				{
					var t1 = Mathf.Lerp(0, 0.5f, Mathf.InverseLerp(0, scenesToLoad, loadedSceneCount + asyncOp.progress));

					progress.progress = Mathf.Lerp(
						startProgress,
						endProgress,
						t1
					);

					yield return null;
				}
				loadedSceneCount++;
			}
		}

		yield return null;

		EntryPointManager entryPointManager =
			FirstInstance<EntryPointManager>.Object;

		bool isTestingGameInEditor = false;
		if (SceneManager.sceneCount > sceneList.baseSceneCount)
		{
			// the other scenes are already loaded - it is assumed testing in unity editor
			// rescan the loaded scenes and don't read all scenes, since reading takes too long
			EntryPointManagerUtils.FindEntryPointsInOpenScenes(entryPointManager);
			// Marks editor testing, which later keeps saved progress from choosing the start.
			isTestingGameInEditor = true;
		}
		else
		{
			// read entry points (Note: When making this async, move EntryPointManagerUtils.FindEntryPointsInOpenScenes into for loop.)
			for (int i = sceneList.baseSceneCount; i < SceneManager.sceneCountInBuildSettings; i++)
			{
				// Each remaining build scene is loaded, read for entry points and unloaded in
				// turn, and the bar reaches the end of its range after the last one. With
				// baseSceneCount 2 and 6 build scenes, i = 2 gives t2 = 0.625.
				var t2 = Mathf.Lerp(0.5f, 1, Mathf.InverseLerp(sceneList.baseSceneCount, SceneManager.sceneCountInBuildSettings, i + 1));
				progress.progress = Mathf.Lerp(startProgress, endProgress, t2);
				yield return SceneManager.LoadSceneAsync(i, LoadSceneMode.Additive);

				EntryPointManagerUtils.FindEntryPointsInOpenScenes(entryPointManager);

				yield return SceneManager.UnloadSceneAsync(i);
			}
		}

		if (!Application.isEditor)
			Debug.Log(EntryPointManagerUtils.GetLevelList(entryPointManager));

		// check if a level should be loaded on startup
		// try url first, then compatibility settings

		int sceneFromUrl = GetStartSceneFromUrl();
		// −1 means no start entry point was chosen; uiStateStartup.entryPointAddress is then left
		// unchanged.
		int startSceneId = -1;

		// Priority order: an auto reset first, then the URL, then saved progress, which is skipped
		// when testing in the editor.
		if (AutoResetStaticState.wasAutoResetting)
		{
			startSceneId = 0; // reload menu on restart
		}
		else if (sceneFromUrl != -1)
		{
			startSceneId = sceneFromUrl;
		}
		else if (!isTestingGameInEditor)
		{
			// find last valid level
			int savedProgress = GameSettingsUtils.GetInt(FirstInstance<GameSettings>.Object.progress);

			// Saved progress is used only if it is at most the localId of the last entry point; it
			// then serves as an index into entryPoints below.
			int lastValidId =
				entryPointManager.entryPoints[
					entryPointManager.entryPoints.Count - 1]
					.address.localId;

			if (savedProgress <= lastValidId)
			{
				startSceneId = savedProgress;
			}
		}

		// Bounds check before indexing: a start id of 3 needs at least 4 entry points, otherwise
		// no start entry point is set.
		if (startSceneId != -1 && entryPointManager.entryPoints.Count > startSceneId)
		{
			EntryPoint entryPoint = entryPointManager.entryPoints[startSceneId];
			uiStateStartup.entryPointAddress = entryPoint.address;
		}

		{
			System.GC.Collect(); // save some time?
		}

		uiStateStartup.state = StartupState.State.Finished;
	}

	static int GetStartSceneFromUrl()
	{
		// Only WebGL players and the editor read a scene id from the page URL; every other build
		// returns −1.
		if (FirstInstance<GamePlatform>.Object.platform != RuntimePlatform.WebGLPlayer && !Application.isEditor)
		{
			return -1;
		}

		var args = UrlParseUtils.GetUrlParams(Application.absoluteURL);

		// A "scene" parameter that does not parse as an int is logged and treated as if it were
		// absent.
		if (args.ContainsKey("scene"))
		{
			var str = args["scene"];
			if (int.TryParse(str, out int i))
			{
				return i;
			}

			Debug.Log("Couldn't parse scene id: " + str);
		}

		return -1;
	}
}
