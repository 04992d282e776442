/*
 * Gives force systems a native, job-friendly copy of a physics group's body state.
 * StateToNativeSystem copies the position, velocity and acceleration of each PhysicsBody1D in the
 * target's PhysicsBody1DGroup into three persistent lists. Force jobs then edit those lists, and
 * NativeToStateSystem writes them back to the bodies by the same index. The copy-out must run
 * before any force job and the write-back after them. The group must not change in between,
 * because index i in the lists stands for objects[i].
 */
using Unity.Collections;
using UnityEngine;

public class ForceBuffer1D : AutoSystemData<ForceBuffer1D>
{
    public NativeList<float> tempPositions;
    public NativeList<float> tempVelocities;
    public NativeList<float> tempAccelerations;

    /// <summary>
    /// The lists live for the component's whole lifetime and are released in OnDestroy, so they can
    /// be reused every update without reallocating.
    /// </summary>
    void Awake()
    {
        tempPositions = new NativeList<float>(Allocator.Persistent);
        tempVelocities = new NativeList<float>(Allocator.Persistent);
        tempAccelerations = new NativeList<float>(Allocator.Persistent);
    }

    void OnDestroy()
    {
        tempVelocities.Dispose();
        tempPositions.Dispose();
        tempAccelerations.Dispose();
    }

    public class StateToNativeSystem : SimpleSystem<ForceBuffer1D>
    {
        protected override void OnUpdateInstance(ForceBuffer1D obj)
        {
            var targetObject = ForceBufferTargetUtils.GetForceTarget(obj.gameObject);
            var objectGroup = targetObject.GetComponent<PhysicsBody1DGroup>();
            
            // ResizeUninitialized leaves new slots undefined, which is harmless because the loop
            // below overwrites every one of them.
            obj.tempPositions.ResizeUninitialized(objectGroup.objects.Count);
            obj.tempVelocities.ResizeUninitialized(objectGroup.objects.Count);
            obj.tempAccelerations.ResizeUninitialized(objectGroup.objects.Count);

            for (int i = 0; i < objectGroup.objects.Count; i++)
            {
                var body = objectGroup.objects[i].GetComponent<PhysicsBody1D>();
                obj.tempPositions[i] = body.position;
                obj.tempVelocities[i] = body.velocity;
                obj.tempAccelerations[i] = body.acceleration;
            }
        }
    }
    
    public class NativeToStateSystem : SimpleSystem<ForceBuffer1D>
    {
        protected override void OnUpdateInstance(ForceBuffer1D obj)
        {
            var targetObject = ForceBufferTargetUtils.GetForceTarget(obj.gameObject);
            var objectGroup = targetObject.GetComponent<PhysicsBody1DGroup>();
            
            for (int i = 0; i < objectGroup.objects.Count; i++)
            {
                var body = objectGroup.objects[i].GetComponent<PhysicsBody1D>();
                body.velocity = obj.tempVelocities[i];
                body.position = obj.tempPositions[i];
                body.acceleration = obj.tempAccelerations[i];
            }
        }
    }
}
