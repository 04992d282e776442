// Stand-in for the Unity engine (UnityEngine.EventSystems), written for this project.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of every interface ExecuteEvents can call on a component.</summary>
    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
