/// <summary>
/// Marker component with no data; the collider on its object is what the plunge effector system
/// tests for overlaps.
/// </summary>
public class SwimPlungeEffector : AutoSystemData<SwimPlungeEffector>
{
}
