/*
 * Sets the right anchor x of a bar's RectTransform to the loading progress value each update,
 * keeping anchorMax.y unchanged.
 */
using UnityEngine;

public class UILoadingBar : AutoSystemData<UILoadingBar>
{
  public GameObject loadingStateObject;

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UILoadingBar, RectTransform>((obj, rectTransform) =>
      {
        var loadingProgress = obj.loadingStateObject.GetComponent<LoadingProgress>();

        rectTransform.anchorMax = new Vector2(loadingProgress.progress, rectTransform.anchorMax.y);
      });
    }
  }
}
