// Stand-in for the Unity engine, written for this project: the screen, a fixed size (1920x1080
// unless the caller of the frame loop sets another) that the cameras convert against.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            dpi = 96f;
        }
    }
}
