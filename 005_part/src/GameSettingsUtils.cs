/*
 * Gets and sets the typed current value on a setting object. Getters return the in-memory value
 * only. Setters also set requiresWrite, so the value reaches PlayerPrefs on the next write pass
 * rather than at once. Each call expects the object to carry the matching typed component, and
 * each setter also needs a GameSettingsItem.
 */
using UnityEngine;

public static class GameSettingsUtils
{
    // strings
    public static string GetString(GameObject settingObj) => settingObj.GetComponent<GameSettingsItemString>().currentValue;
    public static void SetString(GameObject settingObj, string value)
    {
        settingObj.GetComponent<GameSettingsItemString>().currentValue = value;
        settingObj.GetComponent<GameSettingsItem>().requiresWrite = true;
    }
    
    // ints
    public static int GetInt(GameObject settingObj) => settingObj.GetComponent<GameSettingsItemInt>().currentValue;
    public static void SetInt(GameObject settingObj, int value)
    {
        settingObj.GetComponent<GameSettingsItemInt>().currentValue = value;
        settingObj.GetComponent<GameSettingsItem>().requiresWrite = true;
    }
    
    // bools
    public static bool GetBool(GameObject settingObj) => settingObj.GetComponent<GameSettingsItemBool>().currentValue;
    public static void SetBool(GameObject settingObj, bool value)
    {
        settingObj.GetComponent<GameSettingsItemBool>().currentValue = value;
        settingObj.GetComponent<GameSettingsItem>().requiresWrite = true;
    }
}
