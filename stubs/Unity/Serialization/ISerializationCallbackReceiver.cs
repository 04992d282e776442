// Stand-in for the Unity engine, written for this project: the callbacks around serialization.
// Instantiate, the stand-in's only serialization, calls OnBeforeSerialize on the original and
// OnAfterDeserialize on the copy.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
