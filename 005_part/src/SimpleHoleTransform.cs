/*
 * Scales each hole uniformly between minScale and maxScale by the absolute value of its open-state
 * lerp.
 */
using UnityEngine;
public class SimpleHoleTransform : AutoSystemData<SimpleHoleTransform>
{
    public float minScale = 0.1f;
    public float maxScale = 1f;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<SimpleHoleTransform, SimpleHoleOpenState, Transform>((holeTransform, state, transform) =>
            {
                // The lerp is unclamped, so a value above 1 overshoots. With the defaults, 1.5
                // gives a scale of 1.45.
                var scale = Mathf.LerpUnclamped(holeTransform.minScale, holeTransform.maxScale, Mathf.Abs(state.holeOpenLerp));

                transform.localScale = scale * Vector3.one;
            });
        }
    }
}
