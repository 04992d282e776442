// Stand-in for the Unity engine (UnityEngine.EventSystems), written for this project. current is
// the first enabled EventSystem. RaycastAll stands for the GraphicRaycaster of a Screen Space -
// Overlay canvas, where world units are screen pixels: it hits every enabled UI Graphic with
// raycastTarget whose RectTransform contains the screen point, the one drawn last (latest in
// hierarchy order) first. No canvas or raycaster component is needed. Each Update it lets the
// input module on its object (StandaloneInputModule) process the frame's input.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        /// <summary>Lets the input module on this object turn the frame's input into UI events.</summary>
        protected virtual void Update()
        {
            var module = GetComponent<BaseInputModule>();
            if (module && module.isActiveAndEnabled && current == this) module.Process();
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var graphic in UI.Graphic.RaycastAll(eventData.position))
            {
                raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject, screenPosition = eventData.position });
            }
        }

        /// <summary>
        /// True when the mouse (pointerId -1), or the touch with that finger id, is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            Vector2 position;
            if (pointerId < 0)
            {
                position = Input.mousePosition;
            }
            else
            {
                int i = Input.touches.FindIndex(t => t.fingerId == pointerId);
                if (i < 0) return false;
                position = Input.touches[i].position;
            }
            return UI.Graphic.RaycastAll(position).Count > 0;
        }
    }
}
