// Stand-in for the Unity engine (UnityEngine.EventSystems), written for this project. current is
// the first enabled EventSystem. RaycastAll stands for the GraphicRaycaster of a Screen Space -
// Overlay canvas, where world units are screen pixels: it hits every enabled UI Graphic with
// raycastTarget whose RectTransform contains the screen point, the one drawn last (latest in
// hierarchy order) first. No canvas or raycaster component is needed.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public int pixelDragThreshold = 10;
        public bool sendNavigationEvents = true;

        public static EventSystem current
        {
            get => systems.Count > 0 ? systems[0] : null;
            set
            {
                int index = systems.IndexOf(value);
                if (index < 0) return;
                systems.RemoveAt(index);
                systems.Insert(0, value);
            }
        }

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

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var graphic in UI.Graphic.RaycastAll(eventData.position))
            {
                raycastResults.Add(new RaycastResult
                {
                    gameObject = graphic.gameObject,
                    index = raycastResults.Count,
                    screenPosition = eventData.position,
                    worldPosition = new Vector3(eventData.position.x, eventData.position.y, graphic.transform.position.z),
                    worldNormal = Vector3.back,
                });
            }
        }

        /// <summary>
        /// True when the mouse (pointerId -1), or the touch with that finger id, is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        public bool IsPointerOverGameObject(int pointerId)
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

        public override string ToString() => $"EventSystem {name}";
    }
}
