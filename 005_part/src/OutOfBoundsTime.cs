/// <summary>
/// Counts the scaled seconds an object has been flagged out of bounds for actions and drops back to
/// 0 as soon as the flag is off; three flagged updates of 0.02 s give 0.06.
/// </summary>
public class OutOfBoundsTime : AutoSystemData<OutOfBoundsTime>
{
    public float outOfBoundsTime;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((OutOfBoundsTime obj, BoundsStateForAction boundsState) =>
            {
                if (boundsState.isOutOfBoundsForAction)
                {
                    obj.outOfBoundsTime += UnityEngine.Time.deltaTime;
                }
                else
                {
                    obj.outOfBoundsTime = 0;
                }
            });
        }
    }
}
