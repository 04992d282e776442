/// <summary>
/// Flips this object's BoolValue on every update, so the result depends on what wrote it before.
/// </summary>
public class BoolValueInverter : AutoSystemData<BoolValueInverter>
{
}

public class BoolValueInverterSystem : SimpleSystem<BoolValueInverter>
{
    protected override void OnUpdateInstance(BoolValueInverter obj)
    {
        BoolValue boolValue = obj.GetComponent<BoolValue>();
        boolValue.isTrue = !boolValue.isTrue;
    }
}
