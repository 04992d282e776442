/*
 * While the user drags or scrolls, makes the UIScrollMoveToTarget target the active slot whose
 * center lies closest to the viewport center after a shift by the scroll velocity, so the view
 * springs to that slot after release.
 */
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollTargetFromSlots : AutoSystemData<UIScrollTargetFromSlots>
{
  public GameObject slotContainerObject;

  public float extrapolation = 1f;
  public float maxExtrapolationOffset = 100f;

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIScrollTargetFromSlots, UIScrollMoveToTarget, ScrollRect, UIScrollIsDragging>((obj, scrollTarget,
        scrollRect,
        isDraggingState) =>
      {
        if (!isDraggingState.isDragging && !isDraggingState.isScrolling)
        {
          return;
        }

        var closestSqrDist = float.PositiveInfinity;

        var viewportCenter = scrollRect.viewport.rect.center;

        // The offset is velocity times extrapolation, capped in length at maxExtrapolationOffset.
        // For example, velocity (500, 0) with extrapolation 1 is cut to (100, 0) by the default
        // cap.
        var extrapolatedOffset =
          Vector2.ClampMagnitude(scrollRect.velocity * obj.extrapolation, obj.maxExtrapolationOffset);

        var slotContainerT = obj.slotContainerObject.transform;

        for (var i = 0; i < slotContainerT.childCount; i++)
        {
          var slotT = slotContainerT.GetChild(i) as RectTransform;

          // Inactive slots are never picked; if no slot is active, the previous target stays.
          if (!slotT.gameObject.activeSelf)
          {
            continue;
          }

          var slotPoint = slotT.transform.TransformPoint(slotT.rect.center);

          var slotPos = (Vector2)scrollRect.viewport.transform.InverseTransformPoint(slotPoint) +
                        extrapolatedOffset;

          // Squared distances rank the slots in the same order as true distances without taking a
          // square root.
          var sqrDist = (slotPos - viewportCenter).sqrMagnitude;

          if (sqrDist < closestSqrDist)
          {
            closestSqrDist = sqrDist;
            scrollTarget.targetObject = slotT.gameObject;
          }
        }
      });
    }
  }
}
