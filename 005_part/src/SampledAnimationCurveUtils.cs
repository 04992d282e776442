/*
 * Samples an AnimationCurve at evenly spaced times from its first key to its last, then reads it
 * back by linear interpolation between neighbouring samples after normalizing the position into
 * the range.
 */
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

public struct SampledAnimationCurveUtils
{
	public static void Sample(AnimationCurve ac, NativeArray<float> samples)
	{
		float start = ac.keys[0].time;
		// With 32 samples over keys at 0 and 1, the step is 1/31, so the last sample lands on the
		// final key.
		float timeStep = (ac.keys[ac.keys.Length - 1].time - start) / (samples.Length - 1);
		for (int i = 0; i < samples.Length; i++)
			samples[i] = ac.Evaluate(start + i * timeStep);
	}

	public static float Interpolate(NativeArray<float> samples, FloatRange pressureCurveRange, float pos)
	{
		float clampedPos = pressureCurveRange.GetNormalizedInRange(pos);
		int samplesMinusOne = samples.Length - 1;
		float curveFloatIndex = (clampedPos < 0 ? 0 : clampedPos > 1 ? 1 : clampedPos) * samplesMinusOne;
		int curveI1 = (int)math.floor(curveFloatIndex);

		float value;
		// A position at or past the end of the range maps to the final index and returns that
		// sample directly, avoiding a read at index plus one.
		if (curveI1 == samplesMinusOne)
		{
			value = samples[samplesMinusOne];
		}
		else
		{
			float value1 = samples[curveI1];
			float value2 = samples[curveI1 + 1];
			value = math.lerp(value1, value2, math.frac(curveFloatIndex));
		}

		return value;
	}
}
