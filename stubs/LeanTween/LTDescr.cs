// Stand-in for the LeanTween asset, written for this project: one tween, set up by chained
// setters; it moves from its start to its end value over its time, eased, and calls its update
// callback every frame and its completion callback with its parameter at the end.
using System;
using UnityEngine;

public class LTDescr
{
    internal readonly GameObject gameObject;
    readonly float from, to, time;
    float passed;
    LeanTweenType ease = LeanTweenType.linear;
    bool useEstimatedTime;
    Action<float> onUpdate;
    Action<float, object> onUpdateWithParam;
    object onUpdateParam;
    Action<object> onComplete;
    object onCompleteParam;

    internal LTDescr(GameObject gameObject, float from, float to, float time)
    {
        this.gameObject = gameObject;
        this.from = from;
        this.to = to;
        this.time = time;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<float, object> onUpdate)
    {
        onUpdateWithParam = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateParam(object onUpdateParam)
    {
        this.onUpdateParam = onUpdateParam;
        return this;
    }

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    /// <summary>True: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        this.useEstimatedTime = useEstimatedTime;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnCompleteParam(object onCompleteParam)
    {
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    /// <summary>Moves the tween on by one frame and reports its value; true once it has reached its end.</summary>
    internal bool Step()
    {
        passed += useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
        float ratio = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        float value = from + (to - from) * Ease(ratio);
        onUpdate?.Invoke(value);
        onUpdateWithParam?.Invoke(value, onUpdateParam);
        return ratio >= 1f;
    }

    internal void Complete()
    {
        onComplete?.Invoke(onCompleteParam);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInOutCubic:
                float u = 2f - 2f * t;
                return t < 0.5f ? 4f * t * t * t : 1f - u * u * u / 2f;
            default:
                return t;
        }
    }
}
