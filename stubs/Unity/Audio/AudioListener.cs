// Stand-in for the Unity engine, written for this project: the listener hears nothing; its
// Transform is where sounds are placed relative to.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
