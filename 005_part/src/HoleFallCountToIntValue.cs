/*
 * Each update, adds the number of characters in the linked hole's start-fall or end-fall list,
 * chosen by mode, to an IntValue. It only adds, so the value keeps growing unless something else
 * resets it.
 */
using UnityEngine;

public class HoleFallCountToIntValue : AutoSystemData<HoleFallCountToIntValue>
{
    public enum Mode
    {
        StartFall, EndFall
    }
    
    public GameObject holeObject;
    public Mode mode;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((HoleFallCountToIntValue obj, IntValue intValue) =>
            {
                var hole = obj.holeObject.GetComponent<Hole>();

                if (!hole)
                    return;

                if (obj.mode == Mode.StartFall)
                {
                    // Two characters staying listed for three updates add 6.
                    intValue.value += hole.startFallCharacters.Count;
                }
                else
                {
                    intValue.value += hole.endFallCharacters.Count;
                }
            });
        }
    }
}
