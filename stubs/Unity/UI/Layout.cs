// Stand-in for the Unity engine (UnityEngine.UI), written for this project: a horizontal layout
// group and the rebuild that applies it. ForceRebuildLayoutImmediate places the active children
// of every HorizontalLayoutGroup under the root left to right from the group's upper-left corner,
// after padding.left and padding.top, spacing apart, at their own sizes.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public float spacing;

        internal void SetLayout()
        {
            var rect = ((RectTransform)transform).rect;
            float x = rect.xMin + padding.left;
            foreach (Transform child in transform)
            {
                if (!(child is RectTransform item) || !item.gameObject.activeSelf) continue;
                var size = item.rect.size;
                item.anchoredPosition = new Vector2(x + size.x * item.pivot.x, rect.yMax - padding.top - size.y * (1f - item.pivot.y));
                x += size.x + spacing;
            }
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (!layoutRoot) return;
            foreach (var group in layoutRoot.GetComponentsInChildren<HorizontalLayoutGroup>()) group.SetLayout();
        }
    }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right, top, bottom;
    }
}
