
/// <summary>
/// Applies a start-clapping spawn setting to newly spawned characters: if the settings object
/// carries CharacterSpawnSetting_StartClapping, each object's NewClap is seeded with that setting's
/// clap position, end mode and count, and its SpriteAnimationPlayer is started on the clip matching
/// that state.
/// </summary>
public static class CharacterClapSpawnUtils {

    public static void Init(FastList<UnityEngine.GameObject> objects, UnityEngine.GameObject settingsObj) {

        var spawn = settingsObj.GetComponent<CharacterSpawnSetting_StartClapping>();
        if (spawn) {
            for (var i = 0; i < objects.Count; i++) {
                var c = objects[i].GetComponent<NewClap>();
                var a = objects[i].GetComponent<SpriteAnimationPlayer>();

                // Requested and current positions are set to the same value, so the character
                // starts already at the configured position.
                c.requestedClapPosition = spawn.clapPosition;
                c.currentClapPosition = spawn.clapPosition;
                c.clapEndMode = spawn.endMode;
                c.clapCount = spawn.clapCount;

                // A nonzero count starts the character mid-clap. Zero leaves it in the Ready pose
                // for the same position.
                if (spawn.clapCount != 0) {
                    c.currentState = NewClap.State.Clapping;
                    // The clap position enum is cast to an int to index the clip arrays, so each
                    // arrays needs an entry for every position value.
                    var animation = c.clapResources.clapToClapAnims[(int)spawn.clapPosition];
                    // Random.Range with int bounds excludes the upper bound, so a clip of 8 frames
                    // yields a start frame from 0 to 7. Characters spawned together therefore
                    // usually do not clap in step.
                    var randomFrame = UnityEngine.Random.Range(0, animation.frames.Count);
                    a.ClearAndPlay(animation);
                    // This runs after ClearAndPlay, so the frame jump applies to the clip that was
                    // just started.
                    a.SetFrameIdInternalWithoutAudioAndEvents(randomFrame);
                } else {
                    c.currentState = NewClap.State.Ready;
                    var animation = c.clapResources.readyAnims[(int)spawn.clapPosition];
                    a.ClearAndPlay(animation);
                }
            }
        }

    }

}
