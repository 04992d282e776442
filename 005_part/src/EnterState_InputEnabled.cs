/*
 * On entering the paired state-machine state, writes inputEnabled into the first InputManager
 * instance, which turns game input on or off for that state.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;
using UnityEngine.Audio;



/// <summary>
/// Systems
/// </summary>

public class EnterState_InputEnabled : AutoSystemData<EnterState_InputEnabled> 
{
	public bool inputEnabled;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<EnterState_InputEnabled, ObjectFSMState>((EnterState_InputEnabled obj, ObjectFSMState state) =>
			{
				var inputManager = FirstInstance<InputManager>.Object;
				
                // With no InputManager present, the step is skipped instead of failing, even on an
                // entry update.
                if (!inputManager)
				{
					return;
                }
                
                if (!state.entered)
				{
					return;
				}
				
				// Nothing here restores the previous value when the state is left.
				inputManager.enableInput = obj.inputEnabled;
            });
        }
    }
}
