/// <summary>
/// Sets requiresRead on its GameSettingsItem when the app regains focus or resumes from pause, so
/// the read systems reload the value from PlayerPrefs.
/// </summary>
public class GameSettingsReadOnApplicationFocusChange : AutoSystemData<GameSettingsReadOnApplicationFocusChange>
{
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
            GetComponent<GameSettingsItem>().requiresRead = true;
    }
    
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
            GetComponent<GameSettingsItem>().requiresRead = true;
    }
}
