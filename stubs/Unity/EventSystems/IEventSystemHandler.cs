// Stand-in for the Unity engine (UnityEngine.EventSystems), written for this project.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of every interface ExecuteEvents can call on a component.</summary>
    public interface IEventSystemHandler { }
}
