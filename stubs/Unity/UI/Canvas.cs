// Stand-in for the Unity engine, written for this project: a UI canvas, plain data. It is a root
// canvas when no canvas is above it.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
        public Camera worldCamera;

        public bool isRootCanvas => !transform.parent || !transform.parent.GetComponentInParent<Canvas>();
    }
}
