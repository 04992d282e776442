/*
 * Moves the group's first camera in camera-width steps that follow a target. On enable and each
 * update, the target's x is rounded to the nearest slot. The camera jumps only when that slot
 * differs from the stored one or no slot is stored; disabling clears the stored slot so the next
 * enable always snaps. A flag records whether a jump happened in this update. The slowdown system
 * reads that flag to scale the target's child rigidbody velocities and to lower the bodies so
 * their average height is at most 20.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraSlotMovement : AutoSystemData<CameraSlotMovement>
{
    public bool hasSlot;
    public int currentSlot;
    public float padding;
    public GameObject targetObject;
    public float yPos;

    public bool slotChangedThisUpdate;
}

public class CameraSlotMovementSystem : SimpleSystem<CameraSlotMovement>
{
    protected override void OnUpdateInstance(CameraSlotMovement obj)
    {
        WorldRectangle worldRectangleComponent = obj.targetObject.GetComponent<WorldRectangle>();
        CameraSlotMovementUtils.MoveToSlot(obj, worldRectangleComponent);
    }
}

public static class CameraSlotMovementUtils
{
    public static void MoveToSlot(CameraSlotMovement obj, WorldRectangle bounds)
    {
        // Uses the centre of the target's WorldRectangle when it has one, and its transform
        // position otherwise.
        Vector2 currentPosition = bounds != null ? bounds.rect.center : (Vector2)obj.targetObject.transform.position;
        // Slot width is the current viewport width plus padding. Example: width 20, padding 2 and
        // target x 35 give round(35 / 22) = slot 2, so the camera moves to x 44.
        float cameraWidth = CameraGroup.Object.viewport.viewRect.rectangle.width + obj.padding;
        int slot = Mathf.RoundToInt(currentPosition.x / cameraWidth);
        if (slot != obj.currentSlot || !obj.hasSlot)
        {
            obj.currentSlot = slot;
            currentPosition.x = obj.currentSlot * cameraWidth;
            // The camera's y is fixed to yPos rather than following the target. Assigning a
            // Vector2 also sets the camera's z to 0.
            currentPosition.y = obj.yPos;
            obj.slotChangedThisUpdate = true;
            CameraGroup.Object.firstCameraObject.transform.position = currentPosition;
            obj.hasSlot = true;
        }
        else
        {
            obj.slotChangedThisUpdate = false;
        }
    }
}

public class CameraSlotSlowdownSystem : SimpleSystem<SlowDownOnCameraSlotChange>
{
    List<Rigidbody2D> childRigidbodies = new();
    /// <summary>
    /// Acts only in an update where slotChangedThisUpdate is true, and it reads the flag MoveToSlot
    /// last set.
    /// </summary>
    protected override void OnUpdateInstance(SlowDownOnCameraSlotChange obj)
    {
        CameraSlotMovement slotMovement = obj.GetComponent<CameraSlotMovement>();
        if (slotMovement.slotChangedThisUpdate)
        {
            slotMovement.targetObject.GetComponentsInChildren(childRigidbodies);

            for (int i = 0; i < childRigidbodies.Count; i++)
            {
                // Velocities are scaled by multiplier; for example, 0.5 halves them.
                childRigidbodies[i].velocity *= obj.multiplier;
            }


            Vector2 avg = Vector2.zero;
            for (int i = 0; i < childRigidbodies.Count; i++)
            {
                avg += childRigidbodies[i].position;
            }
            avg /= childRigidbodies.Count;
            Vector2 clampedAvg = avg;
            // Clamps only from above. Example: an average y of 26 shifts every body down by 6. An
            // average at or below 20 gives a zero change.
            clampedAvg.y = Mathf.Min(20, clampedAvg.y);
            Vector2 change = clampedAvg - avg;

            for (int i = 0; i < childRigidbodies.Count; i++)
            {
                childRigidbodies[i].position += change;
            }
        }
    }
}

public class CameraSlotMovementReactiveEnableSystem : ReactiveEnableSystem<CameraSlotMovement>
{
    protected override void OnEnable(CameraSlotMovement obj)
    {
        WorldRectangle worldRectangleComponent = obj.targetObject.GetComponent<WorldRectangle>();
        CameraSlotMovementUtils.MoveToSlot(obj, worldRectangleComponent);
    }
}

public class CameraSlotMovementReactiveDisableSystem : ReactiveDisableSystem<CameraSlotMovement>
{
    protected override void OnDisable(CameraSlotMovement obj)
    {
        // Forgetting the slot makes the next MoveToSlot move the camera even when the slot number
        // is the same.
        obj.hasSlot = false;
    }
}

public class SlowDownOnCameraSlotChange : AutoSystemData<SlowDownOnCameraSlotChange>
{
    public float multiplier;
}
