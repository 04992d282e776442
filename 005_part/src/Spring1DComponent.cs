/*
 * Steps a 1D spring state on each update of its system using PhysicsTime.dt. The defaults are a
 * spring of 100 and a damping ratio of 0.5.
 */
using UnityEngine;
public class Spring1DComponent : AutoSystemData<Spring1DComponent>
{
    public SpringState1D springState;
    public SpringSettings springSettings = new SpringSettings()
    {
        dampingRatio = 0.5f,
        spring = 100f,
    };

    public class PhysicsSys : SimpleSystem<Spring1DComponent>
    {
        protected override void OnUpdateInstance(Spring1DComponent obj)
        {
            SpringUtils.Step(ref obj.springState, obj.springSettings, PhysicsTime.dt);
        }
    }
}
