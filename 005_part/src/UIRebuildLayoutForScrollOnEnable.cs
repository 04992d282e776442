/*
 * Forces an immediate layout rebuild of a scroll view's content and then its viewport when
 * EnableDisableCheck.wasEnabled is set, and does nothing on other updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRebuildLayoutForScrollOnEnable : AutoSystemData<UIRebuildLayoutForScrollOnEnable>
{
  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIRebuildLayoutForScrollOnEnable, EnableDisableCheck, RectTransform, ScrollRect>((obj, enableDisableCheck,
        transform, scrollRect) =>
      {
        if (!enableDisableCheck.wasEnabled)
        {
          return;
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.viewport);
      });
    }
  }
}
