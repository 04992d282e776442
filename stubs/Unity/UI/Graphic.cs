// Stand-in for the Unity engine (UnityEngine.UI), written for this project: the base of the UI
// graphics, plain data, plus the hit test the event system's raycast uses (see EventSystem).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static readonly List<Graphic> all = new List<Graphic>();

        public bool raycastTarget = true;
        public virtual Color color { get; set; } = Color.white;

        protected Graphic()
        {
            all.Add(this);
        }

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>True when the screen point, taken as a world point of an overlay canvas, lies in the rect.</summary>
        private bool Contains(Vector2 sp)
        {
            if (!isActiveAndEnabled || !rectTransform) return false;
            Vector2 local = rectTransform.InverseTransformPoint(new Vector3(sp.x, sp.y, transform.position.z));
            return rectTransform.rect.Contains(local);
        }

        /// <summary>The raycast targets under a screen point, the one drawn last first.</summary>
        internal static List<Graphic> RaycastAll(Vector2 screenPoint)
        {
            all.RemoveAll(g => g.isDestroyed);
            var hits = new List<Graphic>();
            foreach (var graphic in all)
            {
                if (graphic.raycastTarget && graphic.Contains(screenPoint)) hits.Add(graphic);
            }
            hits.Sort((a, b) => CompareDrawOrder(b, a));
            return hits;
        }

        private static int CompareDrawOrder(Graphic a, Graphic b)
        {
            var pathA = SiblingPath(a.transform);
            var pathB = SiblingPath(b.transform);
            for (int i = 0; i < pathA.Count && i < pathB.Count; i++)
            {
                if (pathA[i] != pathB[i]) return pathA[i].CompareTo(pathB[i]);
            }
            return pathA.Count.CompareTo(pathB.Count);
        }

        private static List<int> SiblingPath(Transform t)
        {
            var path = new List<int>();
            for (; t; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }
    }
}
