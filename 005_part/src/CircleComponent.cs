/// <summary>
/// Holds one Circle, which the circle shape check reads as its area.
/// </summary>
public class CircleComponent : AutoSystemData<CircleComponent>
{
    public Circle circle;
}
