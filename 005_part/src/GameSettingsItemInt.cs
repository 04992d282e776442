/*
 * Stores an int setting in PlayerPrefs under the GameSettingsItem key. The write system saves
 * currentValue while requiresWrite is set, and the read system loads it while requiresRead is set.
 * Clearing either flag is left to the GameSettingsItem systems.
 */
using UnityEngine;

public class GameSettingsItemInt : AutoSystemData<GameSettingsItemInt>
{
    /// <summary>
    /// Debug-mode logger that hides UnityEngine.Debug inside this class.
    /// </summary>
    static readonly AdvancedLog Debug = new AdvancedLog("") {prefix = "GameSettings", mode = AdvancedLog.Mode.debug};
    
    public int currentValue;
    public int defaultValue;

    public class WriteSettingsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameSettingsItemInt obj, GameSettingsItem settings) =>
            {
                if (!settings.requiresWrite)
                    return;
                
                PlayerPrefs.SetInt(settings.prefsName, obj.currentValue);
                Debug.Log($"Saved settings: {settings.prefsName} {obj.currentValue}");
            });
        }
    }

    public class ReadSettingsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameSettingsItemInt obj, GameSettingsItem settings) =>
            {
                if (!settings.requiresRead)
                    return;
                
                // A missing key yields defaultValue.
                obj.currentValue = PlayerPrefs.GetInt(settings.prefsName, obj.defaultValue);
                Debug.Log($"Read settings: {settings.prefsName} {obj.currentValue}");
            });
        }
    }
}
