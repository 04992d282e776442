/*
 * Narrows a BoolValue on each entity to whether the DiveProgress on the referenced progressObject
 * reports upward movement this frame.
 */
using UnityEngine;

public class Condition_IsDivingUp : AutoSystemData<Condition_IsDivingUp>
{
    public GameObject progressObject;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<Condition_IsDivingUp, BoolValue>(
                (obj, boolValue) =>
                {
                    var p = obj.progressObject.GetComponent<DiveProgress>();

                    // The AND-assignment can only clear the flag, never set it, so other
                    // conditions writing the same BoolValue combine with this one.
                    boolValue.isTrue &= p.isMovingUp;
                }
            );       
        }
    }
}
