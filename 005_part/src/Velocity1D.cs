/// <summary>
/// Scalar rate per second that IntegrateVelocity1DUpdate adds to Position1D.
/// </summary>
public class Velocity1D : AutoSystemData<Velocity1D>
{
    public float velocity;
}
