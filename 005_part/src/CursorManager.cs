/*
 * Holds the cursor textures, hotspot and mode that CursorManagerSystem uses to pick one.
 */
using UnityEngine;

public class CursorManager : AutoSystemData<CursorManager> {

	public Texture2D cursorNormal;
	public Texture2D cursorInteractive;
	public Texture2D cursorInteractivePressed;
	public Texture2D manualTexture;
	public Vector2 hotspot;
	public CursorUpdateMode updateMode;
}
