/*
 * Each update steps a 2D spring toward targetPosition and writes the spring's position to the
 * transform, as a local or world position depending on isLocal.
 */
using UnityEngine;
public class SpringToTargetPosition : AutoSystemData<SpringToTargetPosition>
{
    public Vector2 targetPosition;

    public bool isLocal;

    public SpringState2D spring;

    public SpringSettings springSettings = new SpringSettings()
    {
        dampingRatio = 2f,
        spring = 1f,
    };
}

public class SpringToTargetPositionSystem_LateFrameTick : SimpleSystem<SpringToTargetPosition>
{
    protected override void OnUpdateInstance(SpringToTargetPosition obj)
    {
        // The target is copied in before stepping, so a change to targetPosition takes effect in
        // the same step.
        obj.spring.targetPos = obj.targetPosition;
        SpringUtils.Step(ref obj.spring, obj.springSettings, PhysicsTime.dt);

        if (obj.isLocal)
        {
            obj.transform.localPosition = obj.spring.position;
        }
        else
        {
            obj.transform.position = obj.spring.position;
        }
    }
}
