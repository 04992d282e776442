/// <summary>
/// Time a character must spend Diving before SwimDivingReactionAppearRandomlySystem makes it
/// reappear.
/// </summary>
public class SwimDivingReactionAppear : AutoSystemData<SwimDivingReactionAppear>
{
    public float waitTime = 1f;
}
