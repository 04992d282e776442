/// <summary>
/// Copies a fixed isTrue value into this object's BoolValue on each update, giving the flag a
/// starting value.
/// </summary>
public class DefaultBoolValue : AutoSystemData<DefaultBoolValue>
{
    public bool isTrue;
}

public class GameplayConditionDefaultValueSystem : SimpleSystem<DefaultBoolValue>
{
    protected override void OnUpdateInstance(DefaultBoolValue obj)
    {
        BoolValue boolValue = obj.GetComponent<BoolValue>();
        boolValue.isTrue = obj.isTrue;
    }
}
