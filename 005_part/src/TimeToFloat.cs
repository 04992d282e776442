/*
 * Writes the current scaled game time, Time.time, into the object's FloatValue on every update.
 */
using UnityEngine;

public class TimeToFloat : AutoSystemData<TimeToFloat>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((TimeToFloat obj, FloatValue floatVal) =>
            {
                floatVal.value = Time.time;
            });
        }
    }
}
