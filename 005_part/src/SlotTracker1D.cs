/*
 * Each update records the previous slot, then rounds the 1D position divided by width to the
 * nearest slot index.
 */
using UnityEngine;

public class SlotTracker1D : AutoSystemData<SlotTracker1D>
{
    public float width;

    internal int currSlot;

    internal int lastSlot;

    public class Sys : SimpleSystem<SlotTracker1D>
    {
        protected override void OnUpdateInstance(SlotTracker1D obj)
        {
            var pos1d = obj.GetComponent<Position1D>();

            obj.lastSlot = obj.currSlot;
            obj.currSlot = Mathf.RoundToInt(pos1d.position / obj.width);
        }
    }
}
