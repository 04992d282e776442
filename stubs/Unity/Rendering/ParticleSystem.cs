// Stand-in for the Unity engine, written for this project: a particle system as plain data. It
// holds its particles in a managed array that GetParticles copies out and SetParticles replaces;
// it simulates nothing. As in Unity, a module is a struct that reads and writes the system's own
// settings, so a copy of it sets them. The system plays from creation (Play On Awake), stops when
// its object goes inactive and plays again when it becomes active, and emits while playing and,
// unless main.loop, until main.duration seconds have passed since it started.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [System.NonSerialized] private Particle[] particles = new Particle[0];
        [System.NonSerialized] private float startTime = Time.time;
        private bool playing = true;
        private float duration = 5f;
        private bool loop = true;
        private MinMaxCurve rateOverTime = new MinMaxCurve(10f);
        private Vector3 shapeScale = Vector3.one, shapePosition;

        public MainModule main => new MainModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };
        public ShapeModule shape => new ShapeModule { system = this };

        public bool isPlaying => playing;
        public bool isEmitting => playing && (loop || Time.time - startTime < duration);
        public int particleCount => particles.Length;

        public void Play()
        {
            if (!playing) startTime = Time.time;
            playing = true;
        }

        public void Stop() => playing = false;

        public int GetParticles(Particle[] buffer)
        {
            int count = Mathf.Min(buffer.Length, particles.Length);
            System.Array.Copy(particles, buffer, count);
            return count;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles = new Particle[size];
            System.Array.Copy(buffer, particles, size);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) => this.constant = constant;
        }

        public struct MainModule
        {
            internal ParticleSystem system;

            public float duration { get => system.duration; set => system.duration = value; }
            public bool loop { get => system.loop; set => system.loop = value; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public MinMaxCurve rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem system;

            public Vector3 scale { get => system.shapeScale; set => system.shapeScale = value; }
            public Vector3 position { get => system.shapePosition; set => system.shapePosition = value; }
        }
    }
}
