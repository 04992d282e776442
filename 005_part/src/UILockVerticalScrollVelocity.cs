/*
 * Zeroes a ScrollRect's vertical velocity every update and keeps the horizontal component, so
 * inertia carries the content only sideways.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILockVerticalScrollVelocity : AutoSystemData<UILockVerticalScrollVelocity>
{
  public class Sys : UpdateSystem
  {
    public override void OnUpdate()
    {
      ForEach<UILockVerticalScrollVelocity, ScrollRect>((obj, scrollRect) =>
      {
        scrollRect.velocity = new Vector2(scrollRect.velocity.x, 0f);
      });
    }
  }
}
