// Stand-in for the Unity engine, written for this project: an AudioClip holds no samples, only its
// name and the length its sample count and frequency give.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int lengthSamples, frequency;

        private AudioClip() { }

        /// <summary>Length in seconds.</summary>
        public float length => frequency > 0 ? lengthSamples / (float)frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, lengthSamples = lengthSamples, frequency = frequency };
        }
    }
}
