/*
 * Scales this object uniformly between normalScale and selectedScale by the weight in another
 * object's UIScrollIndicatorState. With the defaults 1 and 2, a weight of 0.5 gives scale 1.5.
 */
using UnityEngine;

public class UIScrollIndicatorStateToScale : AutoSystemData<UIScrollIndicatorStateToScale> {
    public GameObject indicatorObject;
    public float normalScale = 1f;
    public float selectedScale = 2f;

    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((UIScrollIndicatorStateToScale obj, Transform transform) => {
                var indicatorState = obj.indicatorObject.GetComponent<UIScrollIndicatorState>();
                transform.localScale = Mathf.Lerp(obj.normalScale, obj.selectedScale, indicatorState.selectionLerp) * Vector3.one;
            });
        }
    }
}
