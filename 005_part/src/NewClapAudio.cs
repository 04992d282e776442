/*
 * Plays the clap and prepare sounds on this object when the sprite animation player reports the
 * matching named animation events.
 */
using UnityEngine;

public class NewClapAudio : AutoSystemData<NewClapAudio>
{
    public SoundDefinition clapSound;
    public SoundDefinition prepareSound;

    public class Sys : UpdateSystem
    {
        /// <summary>
        /// The event names are turned into global ids once, when the class is initialized, so each
        /// event is compared as an integer.
        /// </summary>
        private static readonly int clapEventId = AnimationEventManager.NameToGlobalEventId("clap");
        private static readonly int prepareEventId = AnimationEventManager.NameToGlobalEventId("prepareclap");

        public override void OnUpdate()
        {
            UpdateSystem.ForEach<NewClapAudio, SpriteAnimationPlayerEvents>((clapAudio, evt) =>
            {
                int currentEventCount = evt.currentEvents.Count;
                // Every event reported this update is checked, so several clap events in one
                // update each play the sound.
                for (int i = 0; i < currentEventCount; ++i)
                {
                    var globalEventId = evt.currentEvents[i];
                    if (globalEventId == clapEventId)
                    {
                        // The sound is played on the NewClapAudio's own object.
                        SoundInstanceUtils.Play(clapAudio.clapSound, clapAudio.gameObject);
                    }
                    else if (globalEventId == prepareEventId)
                    {
                        SoundInstanceUtils.Play(clapAudio.prepareSound, clapAudio.gameObject);
                    }
                }
            });
        }
    }
}
