/*
 * On a pointer-down over a character that is currently lying, it sends the character an idle
 * intent to get it up. It then increments this object's IntValue when present and plays feedback
 * sound 0 at the character.
 */
using UnityEngine;

public class Input_GetUpIfLying : InputScheme
{
    protected override void HandleInputEvent(InputEventData e)
    {
        base.HandleInputEvent(e);

        var character = e.GetTarget<Character>();
        if (!character)
        {
            return;
        }
        
        // Other event types and characters in any other state fall through without effect.
        if (e.type == InputEventType.Down && character.animationFsm.currentState is CharacterStateLie)
        {
            IdleAction weakSideIdleAction = new IdleAction();
            character.intentReceiver.Do(new CharacterIntent<IdleAction>{action = weakSideIdleAction});

            var value = GetComponent<IntValue>();
            if (value)
            {
                value.value++;
            }
            InputFeedbackAudioUtils.DoFeedback(gameObject, character.transform.position, 0);
        }
    }
}
