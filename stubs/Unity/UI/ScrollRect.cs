// Stand-in for the Unity engine (UnityEngine.UI), written for this project: a scroll view. Each
// LateUpdate, while not dragged, it moves its content by its velocity, which slows by
// decelerationRate per second (inertia), as Unity's does; the elastic spring-back at the content's
// edges is not modelled. Nothing here starts a drag, so m_Dragging and m_Scrolling stay false.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2,
        }

#pragma warning disable CS0169, CS0649 // read by the scripts through reflection
        private bool m_Dragging;
        private bool m_Scrolling;
#pragma warning restore CS0169, CS0649

        public RectTransform content;
        public RectTransform viewport;
        public MovementType movementType = MovementType.Elastic;
        public bool inertia = true;
        public float decelerationRate = 0.135f;

        public Vector2 velocity { get; set; }

        private RectTransform viewRect => viewport ? viewport : (RectTransform)transform;

        /// <summary>0 with the content's left edge at the view's left edge, 1 with the right edges together.</summary>
        public float horizontalNormalizedPosition
        {
            get
            {
                var view = viewRect.rect;
                var corners = new Vector3[4];
                content.GetWorldCorners(corners);
                float min = float.PositiveInfinity, max = float.NegativeInfinity;
                foreach (var corner in corners)
                {
                    float x = viewRect.InverseTransformPoint(corner).x;
                    min = Mathf.Min(min, x);
                    max = Mathf.Max(max, x);
                }
                if (max - min <= view.width) return view.xMin > min ? 1f : 0f;
                return (view.xMin - min) / (max - min - view.width);
            }
        }

        protected virtual void LateUpdate()
        {
            if (!content || m_Dragging) return;
            if (!inertia)
            {
                velocity = Vector2.zero;
                return;
            }
            float dt = Time.unscaledDeltaTime;
            var v = velocity * System.MathF.Pow(decelerationRate, dt);
            if (Mathf.Abs(v.x) < 1f) v.x = 0f;
            if (Mathf.Abs(v.y) < 1f) v.y = 0f;
            velocity = v;
            content.anchoredPosition += v * dt;
        }
    }
}
