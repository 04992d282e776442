/*
 * Makes the button interactable only when more scenes are loaded than a baseline. On enable the
 * baseline is one scene; each update after that uses baseSceneCount from the first SceneList.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



/// <summary>
/// Systems
/// </summary>

public class UIEnableButtonIfSceneLoaded : AutoSystemData<UIEnableButtonIfSceneLoaded> 
{
	public class ReactiveSys : ReactiveEnableSystem<UIEnableButtonIfSceneLoaded>
	{
		protected override void OnEnable(UIEnableButtonIfSceneLoaded obj)
		{
			obj.GetComponent<Button>().interactable = SceneManager.sceneCount > 1;
		}
    }
    
	public class UpdateSys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIEnableButtonIfSceneLoaded, Button>(
				(UIEnableButtonIfSceneLoaded obj, Button button) =>
				{
					// Example: with a baseSceneCount of 2, the button is interactable from three
					// loaded scenes upward; this value replaces the one set on enable.
					button.interactable = SceneManager.sceneCount > FirstInstance<SceneList>.Object.baseSceneCount;
                    
                });
		}
    }
}
