// Stand-in for the Unity engine, written for this project: the audio output's configuration, kept
// as data; Reset takes a new one and restarts nothing.
namespace UnityEngine
{
    public static class AudioSettings
    {
        private static AudioConfiguration configuration = new AudioConfiguration { speakerMode = AudioSpeakerMode.Stereo, dspBufferSize = 1024 };

        public static AudioConfiguration GetConfiguration() => configuration;

        public static bool Reset(AudioConfiguration config)
        {
            configuration = config;
            return true;
        }
    }

    public struct AudioConfiguration
    {
        public AudioSpeakerMode speakerMode;
        public int dspBufferSize;
    }

    public enum AudioSpeakerMode
    {
        Mono = 1,
        Stereo = 2,
        Quad = 3,
        Surround = 4,
        Mode5point1 = 5,
        Mode7point1 = 6,
        Prologic = 7,
    }
}
