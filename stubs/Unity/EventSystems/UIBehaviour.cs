// Stand-in for the Unity engine (UnityEngine.EventSystems), written for this project: the base of
// the event system and the UI components, with Unity's overridable enable messages.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }
}
