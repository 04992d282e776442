/*
 * Each update confines the cursor to the window and sets its texture from the CursorManager's
 * updateMode, choosing normal, interactive or pressed textures by what lies under the pointer and
 * whether it is pressed.
 */
using UnityEngine;

public class CursorManagerSystem : SimpleSystem<CursorManager>
{
	protected override void OnUpdateInstance(CursorManager obj)
	{
		Texture2D cursorTex = null;

		Cursor.lockState = CursorLockMode.Confined;
		switch (obj.updateMode)
		{
			case CursorUpdateMode.Auto:
				
				cursorTex = obj.cursorNormal;
				
				// A selectable UI element under the mouse always wins over world objects.
				if (PointerUtils.IsSelectableUIElementAtScreenPos(Input.mousePosition))
				{
					cursorTex = obj.cursorInteractive;
				}
				else if (FirstInstance<InputManager>.Object.HasInput && FirstInstance<InputManager>.Object.CurrentPointerObject)
				{
					Character character = FirstInstance<InputManager>.Object.CurrentPointerObject.GetComponent<Character>();
					// A talking character keeps the normal cursor; pointer objects without a
					// Character count as interactive.
					if ( !character || !character.talkingObject.isTalking )
					{
						if (FirstInstance<InputManager>.Object.IsPointerPressed)
						{
							cursorTex = obj.cursorInteractivePressed;
						}
						else
						{
							cursorTex = obj.cursorInteractive;
						}
					}
				}
				break;
			
			case CursorUpdateMode.AutoTouchedObjects:
				
				cursorTex = obj.cursorNormal;
				
				if (PointerUtils.IsSelectableUIElementAtScreenPos(Input.mousePosition))
				{
					cursorTex = obj.cursorInteractive;
				}
				else if (FirstInstance<InputManager>.Object.HasInput && FirstInstance<InputManager>.Object.TouchedObjects.Count > 0)
				{
					if (FirstInstance<InputManager>.Object.IsPointerPressed)
					{
						cursorTex = obj.cursorInteractivePressed;
					}
					else
					{
						cursorTex = obj.cursorInteractive;
					}
				}
				break;
			
			case CursorUpdateMode.Manual:

				cursorTex = obj.manualTexture;
				break;
			
			case CursorUpdateMode.HandCursor:

				if (FirstInstance<InputManager>.Object.HasInput && FirstInstance<InputManager>.Object.IsPointerPressed)
				{
					cursorTex = obj.cursorInteractivePressed;
				}
				else
				{
					cursorTex = obj.cursorInteractive;
				}
				break;

			case CursorUpdateMode.NormalCursor:

				cursorTex = obj.cursorNormal;
				break;
		}

		// A mode not listed in the switch leaves cursorTex null, which Unity treats as the system
		// default cursor.
		Cursor.SetCursor(cursorTex, obj.hotspot, CursorMode.Auto);
	}
}
