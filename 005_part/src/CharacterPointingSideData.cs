/*
 * Describes one angular sector a character can point into. OnEnable widens minBase and maxBase by
 * half an interval into min and max. GetLerp maps an angle onto a fraction between them through
 * MathUtils.InverseLerpAngleCCW, and the Reached, IsValid and ClampAngle checks all read that
 * fraction.
 */
using UnityEngine;

public class CharacterPointingSideData : ScriptableObject
{
    public float minBase;
    public float maxBase;
    public float interval = 22.5f;
    public SpriteAnimation pointingAnim;
    public SpriteAnimation standToPointingAnim;
    public SpriteAnimation pointingToStandAnim;
    public SpriteAnimation minExitAnim;
    public SpriteAnimation maxExitAnim;
    public SpriteAnimation pointingBoilAnim;
    public float pointingBoilAngle;
    internal float min;
    internal float max;

    public float minExitAngle => min - interval / 2;
    public float maxExitAngle => max + interval / 2;

    public bool ReachedMin(float angle) => GetLerp(angle) <= 0;
    public bool ReachedMax(float angle) => GetLerp(angle) >= 1;
    /// <summary>
    /// IsValid widens both bounds by 0.1 and then requires a fraction strictly between 0 and 1.
    /// </summary>
    public bool IsValid(float angle) => GetLerp(angle, 0.1f) is > 0 and < 1;
    public float GetLerp(float angle, float margin = 0f) => MathUtils.InverseLerpAngleCCW(min - margin, max + margin, angle);

    public float ClampAngle(float angle)
    {
        if (ReachedMax(angle))
            return max;
        if (ReachedMin(angle))
            return min;

        return angle;
    }

    private void OnEnable()
    {
        // With minBase 0, maxBase 90 and interval 22.5, min is -11.25 and max is 101.25, and the
        // exit angles reach a further 11.25 beyond each bound.
        min = minBase - interval / 2;
        max = maxBase + interval / 2;
    }
}
