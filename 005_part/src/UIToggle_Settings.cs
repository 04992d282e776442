/*
 * Binds a Toggle to a boolean game setting. A click flips the stored setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToggle_Settings : AutoSystemData<UIToggle_Settings>
{
  public GameObject targetObject;

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIToggle_Settings, ButtonClickState, Toggle>((obj, clickState, toggle) =>
      {
        var settingValue = GameSettingsUtils.GetBool(obj.targetObject);

        if (clickState.clicked)
        {
          settingValue = !settingValue;
          GameSettingsUtils.SetBool(obj.targetObject, settingValue);
        }

        // Writing isOn on every update keeps the toggle matching the stored setting.
        toggle.isOn = settingValue;
      });
    }
  }
}
