/// <summary>
/// Names the three grab phases plus a NotGrabbed state for a handle.
/// </summary>
public enum InputGrabState {
    StartGrab,
    UpdateGrab,
    EndGrab,
    NotGrabbed,
}
