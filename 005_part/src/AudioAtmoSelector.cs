/*
 * Keeps a per-object map from each sound definition to a sound instance.
 */
using System.Collections.Generic;

public class AudioAtmoSelector : AutoSystemData<AudioAtmoSelector> {
    internal Dictionary<SoundDefinition, SoundInstance> instances = new Dictionary<SoundDefinition, SoundInstance>();
}
