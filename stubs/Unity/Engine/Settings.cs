// Stand-in for the Unity engine, written for this project: quality settings, the device's
// figures, the mouse cursor and screenshots. Settings are kept as set, the device figures are
// fixed and settable, the cursor texture is recorded, and a screenshot is a blank PNG file.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int masterTextureLimit { get; set; }

        internal static void Reset()
        {
            vSyncCount = 1;
            masterTextureLimit = 0;
        }
    }

    public static class SystemInfo
    {
        /// <summary>Megabytes of system memory.</summary>
        public static int systemMemorySize { get; set; } = 8192;
    }

    public enum CursorLockMode
    {
        None = 0,
        Confined = 2,
    }

    public enum CursorMode
    {
        Auto = 0,
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }

        internal static void Reset()
        {
            visible = true;
            lockState = CursorLockMode.None;
            texture = null;
            hotspot = Vector2.zero;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a 1x1 transparent PNG at the path.</summary>
        public static void CaptureScreenshot(string filename)
        {
            System.IO.File.WriteAllBytes(filename, System.Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGBgAAAABQABpfZFQAAAAABJRU5ErkJggg=="));
        }
    }
}
