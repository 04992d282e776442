/*
 * On enable, also in edit mode, copies the chosen transform axis into the object's Direction2D.
 */
using UnityEngine;

[RunInEditMode]
public class Direction2DFromTransformReactiveSystem : ReactiveEnableSystem<Direction2DFromTransform>
{
	protected override void OnEnable(Direction2DFromTransform obj)
	{
		Direction2D dir = obj.GetComponent<Direction2D>();
		Direction2DFromTransformUtils.UpdateDirFromTransform(obj, dir);
	}
}
