
/// <summary>
/// Copies the falling mode from a spawner's settings to each spawned character and sets the
/// matching input direction. Without the setting, characters keep their prefab values.
/// </summary>
static class CharacterFallingInHoleSpawnUtils {

    public static void Init(FastList<UnityEngine.GameObject> objects, UnityEngine.GameObject settingsObj) {
        var modeSetting = settingsObj.GetComponent<CharacterSpawnSetting_Falling_Mode>();
        if (modeSetting) {
            for (var i=0; i<objects.Count; i++) {
                objects[i].GetComponent<CharacterFallingInHole>().mode = modeSetting.mode;
                // Slowdown maps to Direction1, and every other mode maps to Direction0.
                objects[i].GetComponent<CharacterFallingInHoleInputSwitch>().inputDir = modeSetting.mode == CharacterFallingInHole.Mode.Slowdown
                    ? CharacterFallingInHoleInputDir.Direction1
                    : CharacterFallingInHoleInputDir.Direction0;
            }
        }
    }

}
