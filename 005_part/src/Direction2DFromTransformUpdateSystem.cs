/*
 * Each update, also in edit mode, copies the chosen transform axis into the object's Direction2D.
 */
using UnityEngine;

[RunInEditMode]
public class Direction2DFromTransformUpdateSystem : SimpleSystem<Direction2DFromTransform>
{
	protected override void OnUpdateInstance(Direction2DFromTransform obj)
	{
		Direction2D dir = obj.GetComponent<Direction2D>();
		Direction2DFromTransformUtils.UpdateDirFromTransform(obj, dir);
	}
}
