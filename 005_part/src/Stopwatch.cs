/*
 * Adds frame time scaled by speed to a FloatValue on each update; speed 1 counts in seconds, and
 * speed 0 would hold the value.
 */
using UnityEngine;

public class Stopwatch : AutoSystemData<Stopwatch>
{
    internal float speed = 1f;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((Stopwatch obj, FloatValue floatVal) =>
            {
                floatVal.value += Time.deltaTime * obj.speed;
            });
        }
    }
}
