/*
 * Data for loading. LoadingProgress holds the bar value, reset to 0 whenever its object is
 * enabled; LoadingState holds the request flag, phase, entry point and collected scenes that
 * LoadingSystem uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingProgress : AutoSystemData<LoadingProgress>
{
	internal float progress = 0f;

	public class ResetOnEnableSys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach((LoadingProgress obj, EnableDisableCheck enableDisable) =>
			{
				if (!enableDisable.wasEnabled)
					return;

				obj.progress = 0f;
			});
		}
	}
}

public class LoadingState : AutoSystemData<LoadingState>
{
	internal enum State
	{
		NotLoading,
		Loading,
		Finished,
	}

	/// <summary>
	/// Set by the first LoadSequence; later loads clean up and unload the previous game scenes.
	/// </summary>
	internal bool firstStartCompleted = false;
	internal int lastLoadedSceneId = -1;
	internal bool anySceneIsLoaded = false;

	internal List<GameScene> allScenes = new List<GameScene>();

	internal bool loadRequested = false;
	internal State state = State.NotLoading;
	internal EntryPointAddress entryPointAddress = EntryPointAddress.NoAddress;
}
