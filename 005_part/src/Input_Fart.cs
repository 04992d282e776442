/*
 * On a pointer-down event, flags the targeted Farter as requested; events whose target has no
 * Farter are ignored.
 */
using UnityEngine;

public class Input_Fart : InputScheme
{
    protected override void HandleInputEvent(InputEventData inputEventData)
    {
        base.HandleInputEvent(inputEventData);
        if (inputEventData.type == InputEventType.Down)
        {
            var farter = inputEventData.GetTarget<Farter>();
            if (!farter)
            {
                return;
            }
            farter.requested = true;
        }
    }
}
