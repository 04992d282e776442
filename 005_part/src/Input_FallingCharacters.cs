/*
 * Lets pointers steer falling characters. On each update, for every pressed input handle and every
 * touched object with CharacterFallingInHole, it pushes the object's Rigidbody2D along the pointer
 * velocity. It may also switch the character's input direction from a vertical swipe. When the
 * direction changes, it counts the change, mirrors the count into an IntValue on this object if
 * there is one, and plays feedback.
 */
using UnityEngine;

public class Input_FallingCharacters : InputScheme
{
    public CharacterFallingInHoleInputDir preferredInput;
    /// <summary>
    /// The vertical pointer speed past which a swipe counts as up or down.
    /// </summary>
    float   swipeVelocity = 30;
    /// <summary>
    /// Scales the pointer push; with the velocity clamped to 10, a single push is at most 10 * 100
    /// * deltaTime.
    /// </summary>
    internal float    force = 100;

    /// <summary>
    /// A running total of direction changes across all updates, never reset here.
    /// </summary>
    int clickedCharacters = 0;
    
    public override void OnUpdate()
    {
        base.OnUpdate();

        var clickedValue = GetComponent<IntValue>();
        
        var inputManager = FirstInstance<InputManager>.Object;
        foreach (var keyValuePair in inputManager.inputHandles)
        {
            if (keyValuePair.Value.GetComponent<InputHandlePressedState>().IsPointerPressed)
            {
                var position     = keyValuePair.Value.GetComponent<InputHandlePositionState>();
                var touchedState = keyValuePair.Value.GetComponent<InputHandleTouchState>();
                
                for (int i = 0; i < touchedState.touchedObjects.Count; i++)
                {
                    var character = touchedState.touchedObjects[i].GetComponent<CharacterFallingInHole>();
                    if (character)
                    {
                        bool hasFeedback = false;
                        
                        CharacterFallingInHoleInputSwitch swipeSwitch = touchedState.touchedObjects[i].GetComponent<CharacterFallingInHoleInputSwitch>();

                        // A character accepts a new direction only 0.3 after its last change,
                        // because lastInputTime is updated only when the direction actually
                        // changes.
                        if (swipeSwitch && Time.time - swipeSwitch.lastInputTime > 0.3f)
                        {
                            float yVelocity = position.velocity.y;

                            // A swipe slower than swipeVelocity either way selects preferredInput.
                            // A y velocity of 45 gives Up, -45 gives Down, and 10 falls back to
                            // the preferred direction, so a slow touch can switch a character
                            // back.
                            CharacterFallingInHoleInputDir newDir = preferredInput;
                            if (yVelocity > swipeVelocity)
                            {
                                newDir = CharacterFallingInHoleInputDir.Up;                                
                            }
                            else if (yVelocity < -swipeVelocity)
                            {
                                newDir = CharacterFallingInHoleInputDir.Down;                                  
                            }

                            if (swipeSwitch.inputDir != newDir)
                            {
                                swipeSwitch.inputDir = newDir;
                                hasFeedback = true;
                            }
                        }

                        var body = character.GetComponent<Rigidbody2D>();
                        // The push is applied on every pressed update, with or without a direction
                        // switch.
                        Vector2 clampedVelocity = Vector2.ClampMagnitude(position.velocity, 10);
                        body.AddForce(clampedVelocity * force * Time.deltaTime);
                        character.inputSpeed = clampedVelocity;
                        
                        // hasFeedback is only set inside the swipe switch block, so swipeSwitch is
                        // non-null here.
                        if (hasFeedback)
                        {
                            clickedCharacters++;
                            if (clickedValue)
                            {
                                clickedValue.value = clickedCharacters;
                            }
                            // Sound 0 plays for any real direction and sound 1 for None.
                            var soundIndex = swipeSwitch.inputDir != CharacterFallingInHoleInputDir.None ? 0 : 1;
                            InputFeedbackAudioUtils.DoFeedback(gameObject, position.position, soundIndex);
                            swipeSwitch.lastInputTime = Time.time;
                        }
                    }
                }
            }
        }
    }
}
