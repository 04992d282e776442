/*
 * Drives the cursor from a FluidLineInput: it forces manual cursor mode, shows the interactive
 * cursor (pressed or not) while a handle is close, and shows the normal cursor otherwise.
 */
using Playables.Actions;
using UnityEngine;

public class CursorFromFluidLineInput : AutoSystemData<CursorFromFluidLineInput>
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach<CursorFromFluidLineInput, FluidLineInput>((obj, input) =>
			{
				var cursorManager = FirstInstance<CursorManager>.Object;
				cursorManager.updateMode = CursorUpdateMode.Manual;
				if (input.handleIsClose)
				{
					cursorManager.manualTexture = input.closeHandleIsPressed ? cursorManager.cursorInteractivePressed : cursorManager.cursorInteractive;
				}
				else
				{
					cursorManager.manualTexture = cursorManager.cursorNormal;
				}
			});
		}
	}
}
