/*
 * Quits the application on any update where the paired ButtonClickState reports a click, writing a
 * log line first.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class QuitOnClick : AutoSystemData<QuitOnClick> 
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<QuitOnClick, ButtonClickState>((QuitOnClick obj, ButtonClickState buttonClicked) =>
			{
				if (buttonClicked.clicked)
				{
					Debug.Log("Quit application");
					// Application.Quit has no effect in the Unity editor, so the log line is the
					// only visible result there.
					Application.Quit();
				}
			});
		}
    }
}
