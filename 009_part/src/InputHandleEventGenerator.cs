/// <summary>
/// Marker component that picks out the handles that the event-generating and target-copy systems
/// process.
/// </summary>
public class InputHandleEventGenerator : AutoSystemData<InputHandleEventGenerator> { }
