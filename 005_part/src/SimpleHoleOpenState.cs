/*
 * Publishes a hole's openness as holeOpenLerp, taken each update from its Spring1DComponent state
 * interpolated by PhysicsTime.interpolationLerp. Without a spring, the last value is kept.
 */
using UnityEngine;

public class SimpleHoleOpenState : AutoSystemData<SimpleHoleOpenState>
{
    public float holeOpenLerp;

    public class InterpolateSys : SimpleSystem<SimpleHoleOpenState>
    {
        protected override void OnUpdateInstance(SimpleHoleOpenState obj)
        {
            var spring=obj.GetComponent<Spring1DComponent>();
            if (spring)
            {
                obj.holeOpenLerp = SpringUtils.Interpolate(spring.springState, PhysicsTime.interpolationLerp);
            }
        }
    }
}
