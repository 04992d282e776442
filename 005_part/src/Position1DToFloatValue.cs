/// <summary>
/// Each update, copies this object's Position1D into its FloatValue, so anything reading that
/// FloatValue sees the one-dimensional position.
/// </summary>
public class Position1DToFloatValue : AutoSystemData<Position1DToFloatValue>
{
    public class Sys : SimpleSystem<Position1DToFloatValue>
    {
        protected override void OnUpdateInstance(Position1DToFloatValue obj)
        {
            var floatValue = obj.GetComponent<FloatValue>();
            var position1d = obj.GetComponent<Position1D>();

            floatValue.value = position1d.position;
        }
    }
}
