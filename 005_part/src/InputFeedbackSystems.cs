/*
 * Drives hover and press scaling for InputFeedback. The update system copies the InputState flags,
 * and when they or showFeedback change, it tweens scale toward a new target with LeanTween. Each
 * tweened value is written to every target object through UpdateSizeNow. The enable system applies
 * the current scale at once.
 */
using UnityEngine;

public class InputFeedbackReactiveSystem : ReactiveEnableSystem<InputFeedback>
{
    protected override void OnEnable(InputFeedback obj)
    {
        InputFeedbackUtils.UpdateSizeNow(obj);
    }
}

public class InputFeedbackUpdateSystem : SimpleSystem<InputFeedback>
{
    protected override void OnUpdateInstance(InputFeedback obj)
    {
        InputState s = obj.inputStateCached;
        bool wasChanged = false;
        if (obj.showFeedback != obj.lastShowFeedback)
        {
            wasChanged = true;
            obj.lastShowFeedback = obj.showFeedback;
        }
        if (obj.isPressed != s.isPressed || obj.isOver != s.isOver)
        {
            wasChanged = true;
            obj.isPressed = s.isPressed;
            obj.isOver = s.isOver;
        }

        if (wasChanged)
        {
            float scaleAdd = obj.scaleAdd;
            float curScale = obj.scale;
            float target = 1;
            float targetAdd = 0;
            // Targets: with feedback off or no hover the scale is 1, hovered gives 1 + scaleAdd,
            // and hovered and pressed gives 1 + scaleAdd/2.
            if (obj.showFeedback)
            {
                if (obj.isOver && obj.isPressed)
                {
                    targetAdd = scaleAdd * 0.5f;
                }
                else if (obj.isOver)
                {
                    targetAdd = scaleAdd * 1;
                }
            }
            target += targetAdd;

            float scaleDif = Mathf.Abs(target - obj.scale);
            // Duration follows the distance left to go: with scaleAdd 0.02 and timeForFullScale
            // 0.1, going from 1 to 1.02 takes 0.1 s, and from 1.02 to 1.01 takes 0.05 s.
            float t = scaleAdd > 0 ? scaleDif / (scaleAdd) * obj.timeForFullScale : 0;

            // Any running tween on this object is stopped, so the new tween starts from whatever
            // scale the old one had reached.
            LeanTween.cancel(obj.gameObject);
            if (scaleDif > 0)
            {
                LeanTween.value(obj.gameObject, curScale, target, t).setOnUpdate((float newScale, object objParam) =>
                {
                    (objParam as InputFeedback).scale = newScale;
                    InputFeedbackUtils.UpdateSizeNow(objParam as InputFeedback);
                }).setEase(LeanTweenType.easeInOutCubic).setOnUpdateParam(obj);
            }
        }
    }
}

static class InputFeedbackUtils
{
    public static void UpdateSizeNow(InputFeedback inputFeedback)
    {
        for (int index = 0; index < inputFeedback.targetObjects.Count; index++)
        {
            inputFeedback.targetObjects[index].transform.localScale = Vector3.one * inputFeedback.scale;
        }
    }
}
