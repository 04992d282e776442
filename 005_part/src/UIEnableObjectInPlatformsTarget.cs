/*
 * Each update turns a target object on or off from UIEnableObjectInPlatformsSettings. The object
 * is on when the current GamePlatform platform is in the settings' list and exhibition mode does
 * not hide it, and invert flips the result.
 */
using UnityEngine;

public class UIEnableObjectInPlatformsTarget : AutoSystemData<UIEnableObjectInPlatformsTarget>
{
  public GameObject targetObject;

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIEnableObjectInPlatformsTarget, UIEnableObjectInPlatformsSettings>((obj, settings) =>
      {
        var gamePlatform = FirstInstance<GamePlatform>.Object;

        var currentPlatform = gamePlatform.platform;
        var exhibitionMode = GameSettingsUtils.GetBool(FirstInstance<GameSettings>.Object.exhibitionMode);

        // For example, with hideInExhibitionMode and exhibition mode both true, enable is false
        // whatever the list holds, and invert then makes it true.
        var enable = (!settings.hideInExhibitionMode || !exhibitionMode) && settings.platforms.Contains(currentPlatform);
        if (settings.invert)
        {
          enable = !enable;
        }

        if (obj.targetObject.activeSelf != enable)
        {
          obj.targetObject.SetActive(enable);
        }
      });
    }
  }
}
