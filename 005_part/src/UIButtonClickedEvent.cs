/*
 * Connects a UI Button's click event to ButtonClickState. While this component is enabled, a click
 * sets clicked to true; disabling it clears the flag and removes the listener.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Systems
/// </summary>

public class UIButtonClickedEvent : AutoSystemData<UIButtonClickedEvent> 
{
	/// <summary>
	/// Kept so that OnDisable removes the same delegate that OnEnable added.
	/// </summary>
	UnityEngine.Events.UnityAction HandleUnityActionDelegate;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		HandleUnityActionDelegate = HandleUnityAction;
		
		var button = GetComponent<UnityEngine.UI.Button>();
		button.onClick.AddListener(HandleUnityActionDelegate);
    }
    
    protected override void OnDisable()
    {
		base.OnDisable();
		
		// Clearing the flag here stops a click from lasting while the button is disabled.
		GetComponent<ButtonClickState>().clicked = false;
		
		var btn = GetComponent<UnityEngine.UI.Button>();
		btn.onClick.RemoveListener(HandleUnityActionDelegate);
        
    }
    
	void HandleUnityAction()
	{
		GetComponent<ButtonClickState>().clicked = true;
	}
}
