// Stand-in for the Unity engine, written for this project: a mixer mixes nothing; it keeps the
// last snapshot transition asked of it.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot[] transitionSnapshots { get; private set; }
        public float[] transitionWeights { get; private set; }
        public float transitionTime { get; private set; }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            transitionSnapshots = (AudioMixerSnapshot[])snapshots.Clone();
            transitionWeights = (float[])weights.Clone();
            transitionTime = timeToReach;
        }
    }
}
