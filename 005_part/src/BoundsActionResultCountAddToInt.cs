/// <summary>
/// Adds the number of objects the bounds actions recorded to the sibling IntValue, so the value
/// keeps growing across updates.
/// </summary>
public class BoundsActionResultCountAddToInt : AutoSystemData<BoundsActionResultCountAddToInt>
{
    public class Sys : SimpleSystem<BoundsActionResultCountAddToInt>
    {
        protected override void OnUpdateInstance(BoundsActionResultCountAddToInt obj)
        {
            var results = obj.GetComponent<BoundsActionResults>();
            var intValue = obj.GetComponent<IntValue>();
            intValue.value += results.results.Count;
        }
    }
}
