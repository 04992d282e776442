/*
 * Handles a click on a scene entry in a scrolling list in two steps. A click while another item is
 * the scroll target only makes this item the target. A click once it is the target and the
 * scroller has reached it leaves the menu. If the entry's address matches the active scene, the
 * state machine returns to ingameState; otherwise the address is handed to the LoadingState and
 * loadingState is entered.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;
using UnityEngine.UI;

/// <summary>
/// Systems
/// </summary>

public class UIButtonLoadScene : AutoSystemData<UIButtonLoadScene> 
{
	public GameObject scrollRectObject;
	public GameObject ingameState;
	public GameObject loadingState;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIButtonLoadScene, ButtonClickState, EntryPointAddressComponent>(
				(UIButtonLoadScene obj, ButtonClickState clickedEvent, EntryPointAddressComponent entryPointAddress) =>
				{
					if (!clickedEvent.clicked)
					{
						return;
					}

					var itemScroller = obj.scrollRectObject.GetComponent<UIScrollMoveToTarget>();

					// move to target.
					if (itemScroller.targetObject != obj.gameObject)
					{
						itemScroller.targetObject = obj.gameObject;
						return;
					}

					// load if at target.
					if (itemScroller.hasReachedTarget)
					{
						var sceneMgr = FirstInstance<GameSceneManager>.Object;

						var activeScenePointAddress = GameSceneManagerUtils.GetActiveSceneEntryPointAddress(sceneMgr);

						// Matching the active scene's address avoids reloading a scene that is
						// already running.
						if (entryPointAddress.address == activeScenePointAddress)
						{
							ObjectFSMUtils.ChangeToState(obj.ingameState);
						}
						else
						{
							// copy address to load ingame.
							obj.loadingState.GetComponent<LoadingState>().entryPointAddress =
								entryPointAddress.address;

							// The address is written before the state change, so the loading state
							// already holds it when entered.
							ObjectFSMUtils.ChangeToState(obj.loadingState);
						}
					}
				});
		}
    }
}
