/*
 * Places the object between two positions according to another object's FloatValue, writing a
 * Position2D when present and the transform's world position otherwise.
 */
using Playables.Actions;
using UnityEngine;
using UnityEngine.Serialization;

public class FloatValueLerpPosition : AutoSystemData<FloatValueLerpPosition>
{
	public GameObject floatValueObject;
	public Vector3    targetPosition1;
	public Vector3    targetPosition2;

	public class Sys : SimpleSystem<FloatValueLerpPosition>
	{
		protected override void OnUpdateInstance(FloatValueLerpPosition obj)
		{
			var floatVal = obj.floatValueObject.GetComponent<FloatValue>();
			// Vector3.Lerp clamps, so values outside 0 to 1 stay at the end points.
			var position = Vector3.Lerp(obj.targetPosition1, obj.targetPosition2, floatVal.value);
			var position2D = obj.GetComponent<Position2D>();
			if (position2D)
			{
				position2D.position = position;
			}
			else
			{
				obj.transform.position = position;
			}
		}
	}
}
