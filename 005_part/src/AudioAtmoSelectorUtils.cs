/// <summary>
/// Manages the sound instances an AudioAtmoSelector keeps in its instances dictionary, keyed by
/// SoundDefinition. FadeInSound creates an instance the first time a definition is asked for and
/// fades it up over half a second. FadeOutAllSounds fades every stored instance down without
/// removing it, so a later fade-in reuses that instance. Cleanup destroys the instances and empties
/// the dictionary; unlike the two fade methods, it runs even when audio is disabled.
/// </summary>
static class AudioAtmoSelectorUtils
{
    public static void FadeInSound(AudioAtmoSelector atmoSelector, SoundDefinition def)
    {
        if (!FirstInstance<AudioSystemManager>.Object.isAudioEnabled)
        {
            return;
        }

        if (def != null && !atmoSelector.instances.ContainsKey(def))
        {
            var instance = SoundInstanceUtils.Play(def, atmoSelector.gameObject, 0, 1);
            atmoSelector.instances.Add(def, instance);
        }

        if (def != null)
        {
            atmoSelector.instances[def].FadeToNormalized(1, 0.5f);
        }
    }

    public static void FadeOutAllSounds(AudioAtmoSelector atmoSelector)
    {
        if (!FirstInstance<AudioSystemManager>.Object.isAudioEnabled)
        {
            return;
        }

        foreach (var item in atmoSelector.instances)
        {
            item.Value.FadeToNormalized(0, 0.5f);
        }
    }

    public static void Cleanup(AudioAtmoSelector atmoSelector)
    {
        foreach (var item in atmoSelector.instances)
        {
            if (item.Value)
            {
                item.Value.StopAndDestroy();
            }
        }

        atmoSelector.instances.Clear();
    }
}
