/*
 * When its system runs, plays the configured sound at the component's own object through
 * SoundInstanceUtils.
 */
using Playables.SystemFramework;

public class EnterScene_PlaySound : AutoSystemData<EnterScene_PlaySound>
{
    public class EnterSceneSys : SimpleSystem<EnterScene_PlaySound>
    {
        protected override void OnUpdateInstance(EnterScene_PlaySound obj)
        {
            SoundInstanceUtils.Play(obj.sound, obj.gameObject, 1.0f, 1.0f);
        }
    }

    public SoundDefinition sound;
}
