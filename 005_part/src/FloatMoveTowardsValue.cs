/*
 * Moves a FloatValue toward the value read from a target object by at most maxDeltaPerSecond per
 * second, independent of frame rate through Time.deltaTime.
 */
using Playables.Actions;
using UnityEngine;

public class FloatMoveTowardsValue : AutoSystemData<FloatMoveTowardsValue>
{
	public GameObject targetFloatObject;
	public float      maxDeltaPerSecond = 1f;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach<FloatMoveTowardsValue, FloatValue>((obj, floatVal) =>
			{
				var targetValue = FloatIntValueUtils.GetValue(obj.targetFloatObject);
				floatVal.value = Mathf.MoveTowards(floatVal.value, targetValue, obj.maxDeltaPerSecond * Time.deltaTime);
			});
		}
	}
}
