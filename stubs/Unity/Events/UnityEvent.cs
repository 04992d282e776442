// Stand-in for the Unity engine (UnityEngine.Events), written for this project: events that call
// their listeners, in the order added, when invoked. As in Unity, an event is serialized with its
// component, so Instantiate gives the copy an event of its own, and the listeners added at run
// time (AddListener) are not serialized: the copy starts without them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public class UnityEvent
    {
        [System.NonSerialized] private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }

    [System.Serializable]
    public class UnityEvent<T0>
    {
        [System.NonSerialized] private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray()) listener(arg0);
        }
    }
}
