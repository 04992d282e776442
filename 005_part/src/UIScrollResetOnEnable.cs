/*
 * Puts a scroll view's content back at anchored position zero when EnableDisableCheck.wasEnabled
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollResetOnEnable : AutoSystemData<UIScrollResetOnEnable>
{
  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIScrollResetOnEnable, ScrollRect, EnableDisableCheck>((obj, scrollRect, enableDisable) =>
      {
        if (!enableDisable.wasEnabled)
        {
          return;
        }

        scrollRect.content.anchoredPosition = Vector2.zero;
      });
    }
  }
}
