// Stand-in for the Unity engine, written for this project: the application's settings, with
// OpenURL and Quit recorded instead of carried out.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// isPlaying, platform, version, dataPath and other properties that Unity makes read-only are
    /// settable here; persistentDataPath defaults to a folder under the system temp path, and
    /// isMobilePlatform depends on platform alone.
    /// </summary>
    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
        public static bool isEditor { get; set; }
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string absoluteURL { get; set; } = "";
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin");
        public static string dataPath { get; set; } = "Assets";

        /// <summary>Every URL passed to OpenURL, in order.</summary>
        public static readonly List<string> openedUrls = new List<string>();

        /// <summary>How many times Quit was called.</summary>
        public static int quitCount { get; private set; }

        public static void OpenURL(string url) => openedUrls.Add(url);
        public static void Quit() => quitCount++;

        internal static void Reset()
        {
            isPlaying = true;
            openedUrls.Clear();
            quitCount = 0;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }
}
