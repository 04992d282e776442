/*
 * On click, asks the current scene of the first GameSceneManager's root scene to cut by setting
 * requestCut; acting on the request is left to whatever reads that flag.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class UIButton_SkipCurrentScene : AutoSystemData<UIButton_SkipCurrentScene> 
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIButton_SkipCurrentScene, ButtonClickState>((UIButton_SkipCurrentScene obj, ButtonClickState clickState) =>
			{
				if (clickState.clicked)
				{
					var manager = FirstInstance<GameSceneManager>.Object;
					
					// With no current scene, the click does nothing.
					if (manager.rootScene.currentScene != null)
					{
						manager.rootScene.currentScene.requestCut = true;
                    }
                }
            });
        }
    }
}
