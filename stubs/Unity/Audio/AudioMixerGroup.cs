// Stand-in for the Unity engine, written for this project: a mixer group that a source's output
// is routed to, a plain object that mixes nothing.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
