/// <summary>
/// Sets every BoolValue back to true so that the ANDed conditions can clear it.
/// </summary>
public class GameplayConditionResetSystem : SimpleSystem<BoolValue>
{
    protected override void OnUpdateInstance(BoolValue obj)
    {
        obj.isTrue = true;
    }
}
