/// <summary>
/// Holds a z-axis angle in degrees, which Rotation2DToTransformSystem applies to the transform.
/// </summary>
public class Rotation2D : AutoSystemData<Rotation2D>
{
    public float rotation;
}
