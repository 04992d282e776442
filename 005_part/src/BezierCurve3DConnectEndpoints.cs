/// <summary>
/// Marker component with no fields or logic of its own.
/// </summary>
public class BezierCurve3DConnectEndpoints : AutoSystemData<BezierCurve3DConnectEndpoints>
{
}
