/*
 * Wraps a FloatRange so that a range can sit on an object.
 */
using Playables.Actions;
using UnityEngine;
using UnityEngine.Serialization;

public class FloatRangeComponent : AutoSystemData<FloatRangeComponent>
{
	public FloatRange range;
}
