/// <summary>
/// Holds the padding that rectangle builders expand their result by when it is present.
/// </summary>
public class PaddingComponent : AutoSystemData<PaddingComponent>
{
    public Padding padding;
}
