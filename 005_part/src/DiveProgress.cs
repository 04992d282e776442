/*
 * Tracks a character's vertical movement each frame. It accumulates upward travel into a progress
 * value from 0 to 1 over a given distance, and it records whether the last frame's movement was
 * upward.
 */
using UnityEngine;

public class DiveProgress : AutoSystemData<DiveProgress>
{
    public GameObject characterReferenceObject;
    public float distance = 200;

    private bool initialized;
    private float lastPos;

    internal float progress;
    internal bool isMovingUp;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<DiveProgress>(
                (obj) =>
                {
                    var character = GameObjectReferenceUtils.GetObjectOrReference(obj.characterReferenceObject);

                    // With no character, the frame is skipped and lastPos is not updated.
                    if (!character)
                    {
                        return;
                    }

                    var pos = character.transform.position.y;

                    // The first frame with a character only records its height, so no jump from 0
                    // counts as progress.
                    if (!obj.initialized)
                    {
                        obj.initialized = true;
                        obj.lastPos = pos;
                    }

                    var diff = pos - obj.lastPos;
                    
                    obj.isMovingUp = diff > 0f;
                    
                    // For example, rising 10 units with distance 200 adds 0.05. Downward movement
                    // adds nothing, so progress never decreases here.
                    obj.progress += Mathf.Max(0, (diff / obj.distance));
                    obj.progress = Mathf.Clamp01(obj.progress);

                    obj.lastPos = pos;
                }
            );
        }
    }
}
