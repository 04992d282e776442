/*
 * Copies the progress value from the DiveProgress on progressObject into this entity's FloatValue
 * each frame.
 */
using UnityEngine;

public class DiveProgressToFloat : AutoSystemData<DiveProgressToFloat>
{
    public GameObject progressObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DiveProgressToFloat,FloatValue>(
                (obj, floatVal) =>
                {
                    var p = obj.progressObject.GetComponent<DiveProgress>();

                    floatVal.value = p.progress;
                }
            );
        }
    }
}
