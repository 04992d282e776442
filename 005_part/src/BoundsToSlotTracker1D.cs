/*
 * Each update copies the width of the WorldRectangle on boundsObject into this object's
 * SlotTracker1D, so the slot size follows the bounds rectangle.
 */
using UnityEngine;
public class BoundsToSlotTracker1D : AutoSystemData<BoundsToSlotTracker1D>
{
    public GameObject boundsObject;

    public class Sys : SimpleSystem<BoundsToSlotTracker1D>
    {
        protected override void OnUpdateInstance(BoundsToSlotTracker1D obj)
        {
            var boundsRect = obj.boundsObject.GetComponent<WorldRectangle>();
            var tracker = obj.GetComponent<SlotTracker1D>();

            tracker.width = boundsRect.rect.width;
        }
    }
}
