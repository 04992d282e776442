/*
 * On any update where the paired ButtonClickState reports a click, switches the object state
 * machine to targetState; without a click nothing happens.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class ChangeStateOnClick : AutoSystemData<ChangeStateOnClick> 
{
	public GameObject targetState;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<ChangeStateOnClick, ButtonClickState>((ChangeStateOnClick obj, ButtonClickState buttonClicked) =>
			{
				if (!buttonClicked.clicked)
				{
					return;
                }
					
				ObjectFSMUtils.ChangeToState(obj.targetState);
				
			});
		}
    }
}
