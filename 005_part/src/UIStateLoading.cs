/*
 * Drives a loading-screen state through two systems. On entering the state it requests a load, and
 * once the LoadingState reports Finished with no request pending it picks the next state.
 * customNextState wins once and is then cleared; otherwise ingameState follows if any scene is
 * loaded, and menuState if none is.
 */
using UnityEngine;
using UnityEngine.UI;


using Playables;
using Unity.Mathematics;
using Unity.Collections;

/// <summary>
/// Systems
/// </summary>

public class UIStateLoading : AutoSystemData<UIStateLoading> 
{
	public GameObject ingameState;
	public GameObject menuState;
	public GameObject creditsState;
    public GameObject customNextState;
	
    public class EnterStateSys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIStateLoading, LoadingState, ObjectFSMState>((UIStateLoading obj, LoadingState loadingState, ObjectFSMState state) =>
			{
                if (!state.entered)
                {
                    return;
                }
				
				// This flag is also checked in ChangeStateIfFinishedSys, so no state change
				// happens while it is still true.
				loadingState.loadRequested = true;
            });
		}
    }
    
    public class ChangeStateIfFinishedSys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIStateLoading, LoadingState, ObjectFSMState>((UIStateLoading obj, LoadingState loadingState, ObjectFSMState state) =>
			{
                if (loadingState.state == LoadingState.State.Finished && !loadingState.loadRequested)
                {
	                GameObject next;
	                
	                if (obj.customNextState)
	                {
		                next = obj.customNextState;
						// Cleared so the override applies to a single finished load; later loads
						// fall back to the scene check.
						obj.customNextState = null;
	                }
	                else if (loadingState.anySceneIsLoaded)
					{
						next = obj.ingameState;
					}
					else
					{
						// no scene is loaded, so go onto the menu state.
						next = obj.menuState;
					}
					
					ObjectFSMUtils.ChangeToState(next);
                }
            });
		}
    }
}
