/*
 * Sends a character away when the pointer is released on it. Characters that already have an
 * intent are ignored. Otherwise the character is removed from slotGroup if one is set and sent
 * moving at the highest speed its current movement steps allow. Feedback sound 0 then plays, and
 * this object's IntValue is incremented when present.
 */
using UnityEngine;

public class Input_LeaveAndRemoveFromSlot : InputScheme
{
    protected override void HandleInputEvent(InputEventData e)
    {
        base.HandleInputEvent(e);

        if (e.type == InputEventType.Up)
        {
            var character = e.GetTarget<Character>();
            if (!character || character.intentReceiver.currentIntent != null)
            {
                return;
            }

            if (slotGroup)
            {
                SlotGroupUtils.RemoveFromSlot(slotGroup, character.gameObject);
            }
            // Without useDirection the character heads away from the world origin, so a character
            // at (3, 4) moves along (0.6, 0.8). A character exactly at the origin gets Unity's
            // zero normalized vector and therefore no velocity. With useDirection, directionAngle
            // sets the heading for every character.
            var moveDirection = !useDirection ? ((Vector2)character.transform.position - Vector2.zero).normalized : (Vector2)mathutils.angleToVector(directionAngle); 
            var normalized   = moveDirection;
            // The target speed is the maximum reachable under the character's current movement
            // settings.
            var speed        = StepSequenceCollectionUtils.GetPossibleMaxSpeed(character.movementSettingsManager.currentMovementSettings.steps);
            MoveDirectionAction moveAction = new MoveDirectionAction {targetVelocity = normalized * speed};
            character.intentReceiver.Do(new CharacterIntent<MoveDirectionAction> { action = moveAction });
            var soundIndex = 0;
            InputFeedbackAudioUtils.DoFeedback(gameObject, character.transform.position, soundIndex);
            
            var value = GetComponent<IntValue>();
            if (value)
            {
                value.value++;
            }
        }
    }

    public SlotGroup slotGroup;
    public bool useDirection;
    public float directionAngle;
}
