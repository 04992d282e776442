/*
 * Bakes the editable pressure curve into 32 persistent samples when enabled and records its first
 * and last key times as the range, then releases the samples when disabled.
 */
using UnityEngine;
using Unity.Collections;

public class LineBulgeCurve : ScriptableObject
{
	// Initial conditions
	public AnimationCurve pressureCurve = AnimationCurve.EaseInOut(0, 0.0f, 1, 1);

	// Internal state
	public NativeArray<float> pressureCurveSampled;
	public FloatRange pressureCurveRange;

	void OnEnable()
	{
		pressureCurveSampled = new NativeArray<float>(32, Allocator.Persistent);
		SampledAnimationCurveUtils.Sample(pressureCurve, pressureCurveSampled);

		// Needs at least one key, or indexing keys[0] throws; the range later normalizes positions
		// for sampling.
		pressureCurveRange.min = pressureCurve.keys[0].time;
		pressureCurveRange.max = pressureCurve.keys[pressureCurve.length - 1].time;
	}

	void OnDisable()
	{
		pressureCurveSampled.Dispose();
	}
}
