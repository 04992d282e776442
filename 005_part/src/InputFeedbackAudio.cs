/*
 * Queues input sound requests on an object and plays them on the next system update.
 * InputFeedbackAudioUtils.DoFeedback appends an event, and Sys plays each queued event in order,
 * then empties the queue.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

public class InputFeedbackAudio : AutoSystemData<InputFeedbackAudio>
{
    internal struct InputEvent
    {
        public int type;
        public Vector2 position;
    }

    internal List<InputEvent> inputEvents = new List<InputEvent>();

    public List<SoundDefinition> soundDefinitions;
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<InputFeedbackAudio>(obj =>
            {
                for (int index = 0; index < obj.inputEvents.Count; index++)
                {
                    var eventData = obj.inputEvents[index];
                    // type indexes soundDefinitions, so the default type 0 plays the first entry,
                    // placed at the event's position.
                    var sound = SoundInstanceUtils.Play(obj.soundDefinitions[eventData.type], obj.gameObject, eventData.position);
                    if (sound)
                        sound.destroyWhenOwnerInactiveOrDestroyed = false;
                }
                obj.inputEvents.Clear();
            });
        }
    }
}

public static class InputFeedbackAudioUtils
{
    public static void DoFeedback(GameObject inputObject, Vector2 position, int type = 0)
    {
        var inputFeedbackAudio = inputObject.GetComponent<InputFeedbackAudio>();
        // An object without this component simply gets no sound.
        if (!inputFeedbackAudio)
            return;
        inputFeedbackAudio.inputEvents.Add(new InputFeedbackAudio.InputEvent { type = type, position = position });
    }
}
