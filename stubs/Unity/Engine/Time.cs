// Stand-in for the Unity engine, written for this project: the clock that FrameLoop advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        internal static float frameDeltaTime, unscaledFrameDeltaTime;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDeltaTime;
        public static float unscaledDeltaTime => inFixedStep ? fixedUnscaledDeltaTime : unscaledFrameDeltaTime;
        /// <summary>
        /// In this stub this gives the last frame's delta unchanged, where Unity smooths it over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime => frameDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => timeScale == 0f ? fixedDeltaTime : fixedDeltaTime / timeScale;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static float levelLoadTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static int captureFramerate { get; set; }
        public static bool inFixedTimeStep => inFixedStep;

        internal static void Reset()
        {
            inFixedStep = false;
            frameDeltaTime = unscaledFrameDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            time = fixedTime = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
            timeScale = 1f;
            frameCount = 0;
            captureFramerate = 0;
        }
    }
}
