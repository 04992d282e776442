/*
 * When its system runs, fades in the configured sound on the first AudioAtmoSelector instance.
 */
using Playables.SystemFramework;

public class EnterScene_SetAtmo : AutoSystemData<EnterScene_SetAtmo>
{
    public class EnterSceneSys : SimpleSystem<EnterScene_SetAtmo>
    {
        protected override void OnUpdateInstance(EnterScene_SetAtmo obj)
        {
            AudioAtmoSelectorUtils.FadeInSound(FirstInstance<AudioAtmoSelector>.Object, obj.sound);
        }
    }

    public SoundDefinition sound;
}
