/*
 * Data component holding a 2D direction, pointing right by default.
 */
using UnityEngine;

public class Direction2D : AutoSystemData<Direction2D>
{
	public Vector2 direction = Vector2.right;
}
