/*
 * Sets ButtonClickState.clicked whenever the Toggle's value changes and clears it on disable. The
 * listener is kept in a field so RemoveListener gets the same delegate that AddListener received.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToggleClickedEvent : AutoSystemData<UIToggleClickedEvent>
{
  UnityEngine.Events.UnityAction<bool> HandleUnityActionDelegate;

  protected override void OnEnable()
  {
    base.OnEnable();

    HandleUnityActionDelegate = HandleUnityAction;

    GetComponent<Toggle>().onValueChanged.AddListener(HandleUnityActionDelegate);
  }

  protected override void OnDisable()
  {
    base.OnDisable();

    GetComponent<ButtonClickState>().clicked = false;

    GetComponent<Toggle>().onValueChanged.RemoveListener(HandleUnityActionDelegate);
  }

  void HandleUnityAction(bool value)
  {
    GetComponent<ButtonClickState>().clicked = true;
  }
}
