// Stand-in for the Unity engine, written for this project: an AudioSource plays no sound but keeps
// its play state and clip time. Time runs on Time.unscaledTime at the pitch's rate as FrameLoop
// plays frames; a delayed play counts as playing while it waits, and a clip that is not looping
// stops at its end. The other settings are plain data.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private AudioClip clipValue;
        private bool playing, loopValue;
        private float position, pitchValue = 1f;
        /// <summary>The unscaled time from which position moves on; later than now while a delayed play waits.</summary>
        private float from;

        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        public AudioClip clip
        {
            get => clipValue;
            set { Advance(); clipValue = value; }
        }

        public bool loop
        {
            get => loopValue;
            set { Advance(); loopValue = value; }
        }

        public float pitch
        {
            get => pitchValue;
            set { Advance(); pitchValue = value; }
        }

        public float time
        {
            get { Advance(); return position; }
            set { Advance(); position = value; }
        }

        /// <summary>False while the source or its GameObject is disabled.</summary>
        public bool isPlaying
        {
            get { Advance(); return playing && isActiveAndEnabled; }
        }

        /// <summary>Plays from the current time; without a clip, or while disabled, nothing plays.</summary>
        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            Advance();
            if (!clipValue || !isActiveAndEnabled) return;
            playing = true;
            from = Time.unscaledTime + delay;
        }

        private void Advance()
        {
            float now = Time.unscaledTime;
            if (!playing) return;
            if (now > from)
            {
                position += (now - from) * pitchValue;
                from = now;
            }
            if (!clipValue || position < clipValue.length) return;
            if (loopValue && clipValue.length > 0f)
            {
                position %= clipValue.length;
                return;
            }
            playing = false;
            position = 0f;
        }
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom,
    }
}
