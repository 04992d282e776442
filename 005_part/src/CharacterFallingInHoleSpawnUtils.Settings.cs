
/// <summary>
/// Spawner setting that selects the falling mode for spawned characters. It defaults to Slowdown.
/// </summary>
public class CharacterSpawnSetting_Falling_Mode : AutoSystemData<CharacterSpawnSetting_Falling_Mode> {
    public CharacterFallingInHole.Mode mode = CharacterFallingInHole.Mode.Slowdown;
}
