// Stand-in for the Unity engine, written for this project: the screen, a fixed size (1920x1080
// unless the caller of the frame loop sets another) that the cameras convert against, and the
// display's mode, also settable.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            dpi = 96f;
            currentResolution = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }
}
