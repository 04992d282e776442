/*
 * Makes a ScrollRect elastic while UIScrollIsDragging reports dragging or scrolling, and
 * unrestricted at all other times.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIScrollAutoMovementType : AutoSystemData<UIScrollAutoMovementType>
{
  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIScrollAutoMovementType, ScrollRect, UIScrollIsDragging>((obj, scrollRect, isDraggingState) =>
      {
        var isDragging = isDraggingState.isDragging || isDraggingState.isScrolling;

        scrollRect.movementType = isDragging ? ScrollRect.MovementType.Elastic : ScrollRect.MovementType.Unrestricted;
      });
    }
  }
}
