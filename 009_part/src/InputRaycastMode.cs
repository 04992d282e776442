/// <summary>
/// Names the two raycast choices, Raycast2D and Raycast3D.
/// </summary>
public enum InputRaycastMode {
    Raycast2D,
    Raycast3D,
}
