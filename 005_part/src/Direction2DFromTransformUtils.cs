/*
 * Writes transform.right or transform.up into dir, the conversion to Vector2 dropping z; a
 * Direction2D must be present.
 */
using UnityEngine;

internal static class Direction2DFromTransformUtils
{
	public static void UpdateDirFromTransform (Direction2DFromTransform obj, Direction2D dir)
	{
		if (obj.sourceAxis == Direction2DFromTransform.SourceAxis.X)
		{
			dir.direction = obj.transform.right;
		}
		else
		if (obj.sourceAxis == Direction2DFromTransform.SourceAxis.Y)
		{
			dir.direction = obj.transform.up;
		}
	}
}
