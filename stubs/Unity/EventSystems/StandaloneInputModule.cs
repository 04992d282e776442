// Stand-in for the Unity engine (UnityEngine.EventSystems), written for this project: the input
// module that turns the pointer input of Input (the mouse, else the touches) into UI events, as
// Unity's StandaloneInputModule does. Its EventSystem calls Process once a frame, in its Update.
// For each pointer it raycasts the UI (EventSystem.RaycastAll) and sends IPointerEnterHandler to
// the object it comes over (and its parents up to the one shared with the object it left), then
// on a press IPointerDownHandler up the hierarchy from the object under it (the press is
// eligible for a click), and on the release IPointerClickHandler to the object that took the
// press if the pointer is still over it. A touch counts as over its object from the press on, and
// the mouse is not read while any finger touches. Dragging is not modelled.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        public abstract void Process();
    }

    public class StandaloneInputModule : BaseInputModule
    {
        private class Pointer
        {
            public PointerEventData data;
            public GameObject pointerEnter, pointerPress;
        }

        private readonly Dictionary<int, Pointer> pointers = new Dictionary<int, Pointer>();
        private readonly List<RaycastResult> hits = new List<RaycastResult>();

        public override void Process()
        {
            var eventSystem = GetComponent<EventSystem>();
            if (!eventSystem) return;
            if (Input.touchCount > 0)
            {
                foreach (var touch in Input.touches.ToArray())
                {
                    bool pressed = touch.phase == TouchPhase.Began;
                    bool released = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                    ProcessPointer(eventSystem, touch.fingerId, touch.position, pressed, released, true);
                    if (released) pointers.Remove(touch.fingerId);
                }
            }
            else if (Input.mousePresent)
            {
                ProcessPointer(eventSystem, -1, Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), false);
            }
        }

        private void ProcessPointer(EventSystem eventSystem, int id, Vector2 position, bool pressed, bool released, bool isTouch)
        {
            if (!pointers.TryGetValue(id, out var pointer))
            {
                pointers[id] = pointer = new Pointer { data = new PointerEventData(eventSystem) };
            }
            var data = pointer.data;
            data.position = position;
            data.pointerId = id;
            eventSystem.RaycastAll(data, hits);
            var over = hits.Count > 0 ? hits[0].gameObject : null;

            if (pressed)
            {
                data.eligibleForClick = true;
                data.pressPosition = position;
                EnterAndExit(pointer, over);
                var press = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(over, data, (h, d) => h.OnPointerDown((PointerEventData)d));
                pointer.pointerPress = press ? press : ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            }

            if (released)
            {
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (pointer.pointerPress && pointer.pointerPress == clickHandler && data.eligibleForClick)
                {
                    ExecuteEvents.Execute<IPointerClickHandler>(pointer.pointerPress, data, (h, d) => h.OnPointerClick((PointerEventData)d));
                }
                data.eligibleForClick = false;
                pointer.pointerPress = null;
                // A lifted finger leaves what it was over; the mouse stays over it.
                EnterAndExit(pointer, isTouch ? null : over);
            }
            else
            {
                EnterAndExit(pointer, over);
            }
        }

        /// <summary>Sends enter to the new object and its parents below the one shared with the old.</summary>
        private static void EnterAndExit(Pointer pointer, GameObject over)
        {
            if (pointer.pointerEnter == over) return;
            var old = pointer.pointerEnter;
            pointer.pointerEnter = over;
            if (!over) return;
            var oldParents = new HashSet<Transform>();
            for (var t = old ? old.transform : null; t != null; t = t.parent) oldParents.Add(t);
            for (var t = over.transform; t != null && !oldParents.Contains(t); t = t.parent)
            {
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, pointer.data, (h, d) => h.OnPointerEnter((PointerEventData)d));
            }
        }
    }
}
