/*
 * Drives a character's singing sound and floating note from two flags. While isSinging is set, the
 * update system starts a following sound for the singer's pitch and a note visual, creating the
 * note only when showNote is set. When isSinging is cleared, it stops the sound and removes the
 * note. The late-update system keeps the note on the character, and disabling the component tears
 * both down.
 */
using UnityEngine;
public class Singer : AutoSystemData<Singer>
{
    public GameObject visualInstance;

    public SoundInstance soundInstance;

    public TonePitch tonePitch;

    public bool isSinging;

    public bool showNote;

    public class UpdateSys : SimpleSystem<Singer>
    {
        protected override void OnUpdateInstance(Singer obj)
        {
            // Drop the reference to a sound that has finished on its own, so that a new sound is
            // started while the character is still singing.
            if (obj.soundInstance != null && !obj.soundInstance.isAlive)
            {
                obj.soundInstance = null;
            }
            if (obj.isSinging)
            {
                if (!obj.soundInstance)
                {
                    var tone = FirstInstance<CharacterManager>.Object.soundScale.GetTone(obj.tonePitch);
                    obj.soundInstance = SoundInstanceUtils.PlayFollowing(tone.sound, obj.gameObject, 1f, 1f);
                }
            }
            else
            {
                if (obj.soundInstance)
                {
                    obj.soundInstance.StopAndDestroy();
                    obj.soundInstance = null;
                }
            }

            if (obj.isSinging)
            {
                if (!obj.visualInstance)
                {
                    // showNote only gates creation. Clearing it while singing leaves any existing
                    // note in place until singing stops.
                    if (obj.showNote)
                    {
                        obj.visualInstance = InstantiatorUtils.Create(FirstInstance<CharacterManager>.Object.singInstantiator, FirstInstance<CharacterManager>.Object.singInstantiator.transform, obj.transform.position);
                    }
                }
            }
            else
            {
                if (obj.visualInstance)
                {
                    InstantiatorUtils.Destroy(obj.visualInstance);
                    obj.visualInstance = null;
                }
            }
        }
    }

    public class LateUpdateSys : SimpleSystem<Singer>
    {
        protected override void OnUpdateInstance(Singer obj)
        {
            // This runs in the late pass, so the note takes the character's latest position for
            // the frame.
            if(obj.visualInstance != null)
            {
                obj.visualInstance.transform.position = obj.transform.position;
            }
        }
    }

    public class ReactiveSys : ReactiveDisableSystem<Singer>
    {
        protected override void OnDisable(Singer obj)
        {
            if (obj.visualInstance)
            {
                InstantiatorUtils.Destroy(obj.visualInstance);
                obj.visualInstance = null;
            }
            if (obj.soundInstance)
            {
                obj.soundInstance.StopAndDestroy();
                obj.soundInstance = null;
            }
        }
    }
}
