/*
 * Holds a 2D reference size, which FitOnScreen uses as the unscaled size.
 */
using Playables.Actions;
using UnityEngine;

public class Size : AutoSystemData<Size>
{
	public Vector2 size;
}
