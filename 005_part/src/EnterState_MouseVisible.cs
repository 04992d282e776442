/*
 * On entering the paired state-machine state, sets the global cursor visibility to mouseVisible;
 * nothing here restores it when the state is left.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.Audio;



/// <summary>
/// Systems
/// </summary>

public class EnterState_MouseVisible : AutoSystemData<EnterState_MouseVisible> 
{
	public bool mouseVisible;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<EnterState_MouseVisible, ObjectFSMState>((EnterState_MouseVisible obj, ObjectFSMState state) =>
			{
				if (!state.entered)
				{
					return;
				}
				
				// Cursor.visible is global, so whichever such state was entered most recently
				// decides it.
				Cursor.visible = obj.mouseVisible;
            });
        }
    }
}
