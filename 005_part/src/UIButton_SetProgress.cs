/*
 * On click, writes this button's fixed progress value into the progress setting of the first
 * GameSettings.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class UIButton_SetProgress : AutoSystemData<UIButton_SetProgress> 
{
	/// <summary>
	/// Written as is on each clicked update; no range is checked here.
	/// </summary>
	public int progress;
	
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIButton_SetProgress, ButtonClickState>((UIButton_SetProgress obj, ButtonClickState clickState) =>
			{
				if (clickState.clicked)
				{
					GameSettingsUtils.SetInt(FirstInstance<GameSettings>.Object.progress, obj.progress);
                }
            });
        }
    }
}
