/*
 * Each update, this marks a character group as pressed when any input handle's pointer is pressed
 * while it points at a character in that group. The flag is cleared first, so it reflects only the
 * current update.
 */
using System;
using UnityEngine;

public class CharacterGroupInputState : AutoSystemData<CharacterGroupInputState>
{
    public bool isPressed;

    public class Sys : SimpleSystem<CharacterGroupInputState>
    {
        protected override void OnUpdateInstance(CharacterGroupInputState obj)
        {
            CharacterGroup characterGroup = obj.GetComponent<CharacterGroup>();
            obj.isPressed = false;

            foreach (var inputHandlePair in InputManager.Object.inputHandles)
            {
                InputHandlePressedState inputPressedState = inputHandlePair.Value.GetComponent<InputHandlePressedState>();
                InputHandleSelectionState inputSelectionState = inputHandlePair.Value.GetComponent<InputHandleSelectionState>();

                if (inputPressedState.IsPointerPressed && inputSelectionState.currentPointerObj)
                {
                    Character character = inputSelectionState.currentPointerObj.GetComponent<Character>();
                    if (character && character.group == characterGroup)
                    {
                        obj.isPressed = true;
                        // This stops at the first matching handle, because one match is enough to
                        // set the flag.
                        return;
                    }
                }
            }
        }
    }
}
