/*
 * Stores a bool setting in PlayerPrefs as an int under the GameSettingsItem key. The write system
 * saves currentValue while requiresWrite is set, and the read system loads it while requiresRead
 * is set. Neither clears its flag; the GameSettingsItem systems do that.
 */
using UnityEngine;

public class GameSettingsItemBool : AutoSystemData<GameSettingsItemBool>
{
    /// <summary>
    /// Debug-mode logger that hides UnityEngine.Debug inside this class.
    /// </summary>
    static readonly AdvancedLog Debug = new AdvancedLog("") {prefix = "GameSettings", mode = AdvancedLog.Mode.debug};
    
    public bool currentValue;
    public bool defaultValue;

    public class WriteSettingsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameSettingsItemBool obj, GameSettingsItem settings) =>
            {
                if (!settings.requiresWrite)
                    return;
                
                // true is stored as 1 and false as 0.
                PlayerPrefs.SetInt(settings.prefsName, obj.currentValue ? 1 : 0);
                Debug.Log($"Saved settings: {settings.prefsName} {obj.currentValue}");
            });
        }
    }

    public class ReadSettingsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameSettingsItemBool obj, GameSettingsItem settings) =>
            {
                if (!settings.requiresRead)
                    return;
                
                // Only a stored 1 reads as true; a missing key falls back to defaultValue.
                obj.currentValue = PlayerPrefs.GetInt(settings.prefsName, obj.defaultValue ? 1 : 0) == 1;
                Debug.Log($"Read settings: {settings.prefsName} {obj.currentValue}");
            });
        }
    }
}
