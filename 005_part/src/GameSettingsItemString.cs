/*
 * Stores a string setting in PlayerPrefs under the GameSettingsItem key. The write system saves
 * currentValue while requiresWrite is set, and the read system loads it while requiresRead is set.
 * Clearing either flag is left to the GameSettingsItem systems.
 */
using UnityEngine;

public class GameSettingsItemString : AutoSystemData<GameSettingsItemString>
{
    /// <summary>
    /// Debug-mode logger that hides UnityEngine.Debug inside this class.
    /// </summary>
    static readonly AdvancedLog Debug = new AdvancedLog("") {prefix = "GameSettings", mode = AdvancedLog.Mode.debug};
    
    public string currentValue;
    public string defaultValue;

    public class WriteSettingsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameSettingsItemString obj, GameSettingsItem settings) =>
            {
                if (!settings.requiresWrite)
                    return;
                
                PlayerPrefs.SetString(settings.prefsName, obj.currentValue);
                Debug.Log("Saved settings: " + settings.prefsName + " " + obj.currentValue);
            });
        }
    }

    public class ReadSettingsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameSettingsItemString obj, GameSettingsItem settings) =>
            {
                if (!settings.requiresRead)
                    return;
                
                // A missing key yields defaultValue.
                obj.currentValue = PlayerPrefs.GetString(settings.prefsName, obj.defaultValue);
                Debug.Log("Read settings: " + settings.prefsName + " " + obj.currentValue);
            });
        }
    }
}
