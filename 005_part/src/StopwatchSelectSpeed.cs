/*
 * Sets each Stopwatch's speed from the BoolValue on boolObject, choosing between two configured
 * speeds.
 */
using UnityEngine;

public class StopwatchSelectSpeed : AutoSystemData<StopwatchSelectSpeed>
{
    public GameObject boolObject;
    public float speedIfTrue = 1f;
    public float speedIfFalse = -1f;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<StopwatchSelectSpeed,Stopwatch>(
                (obj, stopwatch) =>
                {
                    bool isTrue = obj.boolObject.GetComponent<BoolValue>().isTrue;

                    // With the defaults, a true value gives speed 1 and a false value gives -1, a
                    // negative speed.
                    stopwatch.speed = isTrue ? obj.speedIfTrue : obj.speedIfFalse;
                }
            );
        }
    }
}
