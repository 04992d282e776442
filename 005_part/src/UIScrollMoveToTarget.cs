/*
 * Scrolls a ScrollRect horizontally until a target child is centered in the viewport, and pauses
 * while the user drags or scrolls. The first handled update after requireReset is set jumps
 * straight to the goal. Later updates pull the content with a spring by adding acceleration to the
 * scroll velocity. hasReachedTarget reports whether the content is within reachTargetDistance of
 * the goal, and is true when there is no target.
 */
using System.Runtime.CompilerServices;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollMoveToTarget : AutoSystemData<UIScrollMoveToTarget>
{
  public GameObject targetObject;

  public SpringSettings springSettings = new()
  {
    spring = 100f,
    dampingRatio = 1f
  };

  public bool hasReachedTarget;

  internal bool requireReset = true;

  float reachTargetDistance = 10f;

  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UIScrollMoveToTarget, ScrollRect, UIScrollIsDragging>((obj, scrollRect, isDraggingState) =>
      {
        if (isDraggingState.isDragging || isDraggingState.isScrolling)
        {
          return;
        }

        if (obj.targetObject)
        {
          // A target outside this object's hierarchy is logged and skipped, and requireReset stays
          // set.
          if (!obj.targetObject.transform.IsChildOf(obj.transform))
          {
            Debug.LogWarning($"{obj.targetObject} is not child of {obj.gameObject}");
            return;
          }

          var rectTransform = obj.targetObject.GetComponent<RectTransform>();

          var targetPoint = rectTransform.TransformPoint(rectTransform.rect.center);

          var targetPos = (Vector2)scrollRect.content.transform.InverseTransformPoint(targetPoint);

          // The goal puts the target's center at half the viewport width and keeps the current
          // vertical position. For example, an 800-wide viewport and a target center at x 1500
          // give 400 - 1500 = -1100.
          var pos = new Vector2(scrollRect.viewport.rect.width / 2 - targetPos.x,
            scrollRect.content.anchoredPosition.y);

          if (obj.requireReset)
          {
            scrollRect.content.anchoredPosition = pos;
          }
          else
          {
            var acceleration = SpringUtils.GetAcceleration2(obj.springSettings,
              new BodyState2(scrollRect.content.anchoredPosition, scrollRect.velocity), pos, 1f);

            // Unscaled time keeps the spring moving even when the game's time scale is zero.
            scrollRect.velocity += acceleration * Time.unscaledDeltaTime;
          }

          obj.hasReachedTarget = Vector2.Distance(scrollRect.content.anchoredPosition, pos) < obj.reachTargetDistance;
        }
        else
        {
          obj.hasReachedTarget = true;
        }

        // Clearing the flag here means a reset causes only one jump.
        obj.requireReset = false;
      });
    }
  }
}
