/// <summary>
/// Makes this object's BoolValue sticky: after one update sees it true, each later update forces it
/// true again.
/// </summary>
public class BoolValueLatch : AutoSystemData<BoolValueLatch>
{
    internal bool lastWasTrue;

    public class Sys : SimpleSystem<BoolValueLatch>
    {
        protected override void OnUpdateInstance(BoolValueLatch obj)
        {
            BoolValue boolValue = obj.GetComponent<BoolValue>();
            if (obj.lastWasTrue)
            {
                boolValue.isTrue = true;
            }

            obj.lastWasTrue = boolValue.isTrue;
        }
    }
}
