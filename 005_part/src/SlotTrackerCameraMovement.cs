/*
 * When the tracker's slot index changes, snaps the CameraGroup's first camera to that slot's
 * position along the Direction2D axis, which is the slot index times the width.
 */
using UnityEngine;
public class SlotTrackerCameraMovement : AutoSystemData<SlotTrackerCameraMovement>
{
    public class Sys : SimpleSystem<SlotTrackerCameraMovement>
    {
        protected override void OnUpdateInstance(SlotTrackerCameraMovement obj)
        {
            var tracker = obj.GetComponent<SlotTracker1D>();

            var direction = obj.GetComponent<Direction2D>();

            if (tracker.currSlot != tracker.lastSlot)
            {
                FirstInstance<CameraGroup>.Object.firstCameraObject.transform.position = direction.direction * tracker.currSlot * tracker.width;
            }
        }
    }
}
