/*
 * Splits a 2D spring into cooperating components on one object. SpringState2DComponent holds the
 * state, and Spring2DTarget aims it at another transform. SpringStateSimulate marks the spring for
 * stepping with the settings from SpringSettingsComponent. InterpolateSpring2DPos places the
 * transform between the previous and current step's positions.
 */
using UnityEngine;
public class SpringStateSimulate : AutoSystemData<SpringStateSimulate>
{
}

public class InterpolateSpring2DPos : AutoSystemData<InterpolateSpring2DPos>
{
    public class Sys : SimpleSystem<InterpolateSpring2DPos>
    {
        protected override void OnUpdateInstance(InterpolateSpring2DPos obj)
        {
            var spring2D = obj.GetComponent<SpringState2DComponent>();

            // Blends the last two spring positions by PhysicsTime.interpolationLerp, where 0 gives
            // the previous position and 1 the current one.
            obj.transform.position = Vector3.Lerp(spring2D.springState.prevState.position, spring2D.springState.state.position, PhysicsTime.interpolationLerp) ;
        }
    }
}

public class Spring2DTarget : AutoSystemData<Spring2DTarget>
{
    public GameObject targetObject;

    public class Sys : SimpleSystem<Spring2DTarget>
    {
        protected override void OnUpdateInstance(Spring2DTarget obj)
        {
            var spring2D = obj.GetComponent<SpringState2DComponent>();

            spring2D.springState.targetPos = obj.targetObject.transform.position;
        }
    }
}

public class SpringState2DComponent : AutoSystemData<SpringState2DComponent>
{
    internal SpringState2D springState;
}

public class SpringStateSimulate2DSys : SimpleSystem<SpringStateSimulate>
{
    protected override void OnUpdateInstance(SpringStateSimulate obj)
    {
        var settings = obj.GetComponent<SpringSettingsComponent>();
        var state2DState = obj.GetComponent<SpringState2DComponent>();

        if (state2DState)
        {
            // Marked objects without a 2D state are skipped, but a settings component is required.
            SpringUtils.Step(ref state2DState.springState, settings.springSettings, PhysicsTime.dt);
        }
    }
}
