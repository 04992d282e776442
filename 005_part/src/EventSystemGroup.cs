/// <summary>
/// Holds only the camera-cull event system; Game creates it when enabled.
/// </summary>
public class EventSystemGroup : SystemGroup
{
    public EventSystemGroup()
    {
        AddSystem<EventSystem_CameraCull>(); 

    }
    
}
