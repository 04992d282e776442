/// <summary>
/// Lets an object remove itself once its animation ends: each update, the object is destroyed as
/// soon as its SpriteAnimationPlayer reports finished or not playing.
/// </summary>
public class DestroyWhenAnimationFinished : AutoSystemData<DestroyWhenAnimationFinished>
{
}

public class DestroyWhenAnimationFinishedSystem : SimpleSystem<DestroyWhenAnimationFinished>
{
    protected override void OnUpdateInstance(DestroyWhenAnimationFinished obj)
    {
        if (obj.GetComponent<SpriteAnimationPlayer>().IsFinishedOrNotPlaying())
        {
            InstantiatorUtils.Destroy(obj.gameObject);
        }
    }
}
