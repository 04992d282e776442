/// <summary>
/// Holds the PlayerPrefs key and the write and read flags that the typed Bool, Int and String
/// systems check; the two systems here only clear those flags.
/// </summary>
public class GameSettingsItem : AutoSystemData<GameSettingsItem>
{
    public string prefsName = "settings_somename";
    public bool requiresWrite = false;
    /// <summary>
    /// Starts true, so the first read pass loads the stored value.
    /// </summary>
    public bool requiresRead = true;

    public class WriteSettingsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameSettingsItem obj) =>
            {
                if (obj.requiresWrite)
                {
                    // Clearing the flag here means saving happens only if the typed write systems
                    // run before this one.
                    obj.requiresWrite = false;
                }
            });
        }
    }

    public class ReadSettingsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GameSettingsItem obj) =>
            {
                if (obj.requiresRead)
                {
                    obj.requiresRead = false;
                }
            });
        }
    }
}
