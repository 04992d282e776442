/*
 * Each update, copies lastInputTime from the LastInputTime component on inputObject into the
 * FloatValue on the same object, so other systems can read it as a plain float.
 */
using UnityEngine;

public class LastInputTimeToFloat : AutoSystemData<LastInputTimeToFloat>
{
    public GameObject inputObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((LastInputTimeToFloat obj, FloatValue floatVal) =>
            {
                var inputTime = obj.inputObject.GetComponent<LastInputTime>();
                var lastInputTime = inputTime.lastInputTime;
                floatVal.value = lastInputTime;
            });
        }
    }
}
