/*
 * Each update copies a Toggle's isOn to a target object's active state, calling SetActive only
 * when the two differ.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToggle_SetObjectActive : AutoSystemData<UIToggle_SetObjectActive>
{
  public GameObject targetObject;

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIToggle_SetObjectActive, Toggle>((obj, toggle) =>
      {
        if (obj.targetObject.activeSelf != toggle.isOn)
        {
          obj.targetObject.SetActive(toggle.isOn);
        }
      });
    }
  }
}
