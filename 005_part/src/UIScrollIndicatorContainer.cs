/*
 * Drives page indicators for a scroll view. The horizontal scroll position is mapped onto the span
 * of unlocked children, and each child's selection weight falls linearly from 1 at that index to 0
 * one step away. Every child needs UnlockedState and UIScrollIndicatorState.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollIndicatorContainer : AutoSystemData<UIScrollIndicatorContainer> {
    public GameObject scrollRectObject;

    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((UIScrollIndicatorContainer obj, RectTransform tf) => {
                var scrollRect = obj.scrollRectObject.GetComponent<ScrollRect>();

                var unlockCount = 0;
                for (int i = 0; i < tf.childCount; i++) {
                    if (tf.GetChild(i).GetComponent<UnlockedState>().isUnlocked) {
                        unlockCount++;
                    }
                }

                // Example: with 5 unlocked children at position 0.5, selectedIndex is 2. Child 2
                // gets weight 1, children 1 and 3 get 0, and an index 2.5 would give each
                // neighbour 0.5.
                float selectedIndex = scrollRect.horizontalNormalizedPosition * (unlockCount - 1);

                for (int i = 0; i < tf.childCount; i++) {
                    var child = tf.GetChild(i);
                    var distance = Mathf.Abs(selectedIndex - i);
                    
                    child.GetComponent<UIScrollIndicatorState>().selectionLerp = Mathf.InverseLerp(1f, 0f, distance);
                }
            });
        }
    }
}
