/// <summary>
/// Plays a sound once after each enable: the enable system sets a flag, and on its next pass the
/// update system clears the flag and starts the sound on the object.
/// </summary>
public class PlaySoundOnceAfterEnable : AutoSystemData<PlaySoundOnceAfterEnable>
{
    bool requested;
    public SoundDefinition soundDefinition;

    public class UpdateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<PlaySoundOnceAfterEnable>((obj) =>
            {
                if (!obj.requested)
                {
                    return;
                }

                // Cleared first, so at most one sound starts per enable.
                obj.requested = false;

                var soundInstance = SoundInstanceUtils.Play(obj.soundDefinition , obj.gameObject);
                // Play may return no instance, so the flag below is set only on a sound that
                // actually started.
                if (soundInstance)
                {
                    soundInstance.destroyWhenOwnerInactiveOrDestroyed = false;
                }
            });
        }
    }

    /// <summary>
    /// Raises the request flag when the object is enabled.
    /// </summary>
    public class ReactiveEnableSys : ReactiveEnableSystem<PlaySoundOnceAfterEnable>
    {
        protected override void OnEnable(PlaySoundOnceAfterEnable obj)
        {
            obj.requested = true;
        }
    }
}
