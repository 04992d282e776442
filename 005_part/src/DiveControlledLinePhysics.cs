/*
 * Tunes physics for every child of targetGroupObject according to whether its
 * DiveControlledCharacter is enabled. Each child is expected to carry DiveControlledCharacter,
 * Rigidbody2D and PerObjectForceMultiplier.
 */
using UnityEngine;

public class DiveControlledLinePhysics : AutoSystemData<DiveControlledLinePhysics>
{
    public GameObject targetGroupObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DiveControlledLinePhysics>(
                (obj) =>
                {
                    var trans = obj.targetGroupObject.transform;
                    for (int i = 0; i < trans.childCount; i++)
                    {
                        var lineObj = trans.GetChild(i).gameObject;
                        var isControlled = lineObj.GetComponent<DiveControlledCharacter>().enabled;
                        
                        // The controlled child gets no drag and a force multiplier of 0. The
                        // others get drag 3 and multiplier 1.
                        lineObj.GetComponent<Rigidbody2D>().drag = isControlled ? 0 : 3;
                        lineObj.GetComponent<PerObjectForceMultiplier>().multiplier = isControlled ? 0 : 1;
                    }
                }
            );
        }
    }
}
