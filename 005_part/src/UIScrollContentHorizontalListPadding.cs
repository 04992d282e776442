/*
 * Sets equal left and right padding on the content's HorizontalLayoutGroup so the first list item
 * can sit centered in the viewport, including in edit mode.
 */
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIScrollContentHorizontalListPadding : AutoSystemData<UIScrollContentHorizontalListPadding>
{
  [FormerlySerializedAs("listItem")]
  public GameObject listObject;

  [RunInEditMode]
  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIScrollContentHorizontalListPadding, ScrollRect>((obj, scrollRect) =>
      {
        // An empty list leaves the padding unchanged.
        if (obj.listObject.transform.childCount == 0)
        {
          return;
        }

        // For a 1000-wide viewport and a 200-wide first child, padding is 500 - 100 = 400 on each
        // side.
        var padding = scrollRect.viewport.rect.width / 2 -
                      ((RectTransform)obj.listObject.transform.GetChild(0)).rect.width / 2;

        var layoutGroup = scrollRect.content.GetComponent<HorizontalLayoutGroup>();
        var layoutGroupPadding = layoutGroup.padding;
        // The int cast drops any fraction of the padding.
        layoutGroupPadding.left = (int)padding;
        layoutGroupPadding.right = (int)padding;
        layoutGroup.padding = layoutGroupPadding;
      });
    }
  }
}
