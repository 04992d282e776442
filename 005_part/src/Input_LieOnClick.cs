/*
 * Makes a character lie down when the pointer is released on it, but only if it is idle, not
 * already lying and has no pending intent. On success it faces the character to angle 0, sends a
 * lie intent, increments this object's IntValue when present and plays feedback sound 0.
 */
using UnityEngine;

public class Input_LieOnClick : InputScheme
{
    protected override void HandleInputEvent(InputEventData e)
    {
        base.HandleInputEvent(e);

        var character = e.GetTarget<Character>();
        if (!character)
        {
            return;
        }

        // The guards run for every event type, so a busy or lying character ends the handling
        // before the event type is checked.
        if (character.animationFsm.currentState is CharacterStateLie ||
            !character.stateManager.isIdle ||
             character.intentReceiver.currentIntent != null)
        {
            return;
        }
        
        if (e.type == InputEventType.Up)
        {
            character.animationPlayerDirection.lookDirectionAngle = 0.0f;
            LieAction lieAction = new LieAction();
            character.intentReceiver.Do(new CharacterIntent<LieAction>{action = lieAction});

            var value = GetComponent<IntValue>();
            if (value)
            {
                value.value++;
            }
            InputFeedbackAudioUtils.DoFeedback(gameObject, character.transform.position, 0);
        }
    }
}
