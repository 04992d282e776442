// Stand-in for the Unity engine (UnityEngine.UI), written for this project: there is no layout
// system, so rebuilding a layout changes nothing.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
