/*
 * Copies a ScrollRect's private dragging and scrolling flags into isDragging and isScrolling every
 * update, for systems that must react while the user moves the view.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollIsDragging : AutoSystemData<UIScrollIsDragging>
{
  internal bool isDragging;
  internal bool isScrolling;

  public class Sys : UpdateSystem
  {
    static FieldInfo __draggingField__;
    static FieldInfo __scrollingField__;

    /// <summary>
    /// The private fields are looked up by reflection once, in the static constructor, and reused
    /// for every read.
    /// </summary>
    static Sys()
    {
      __draggingField__ = typeof(ScrollRect).GetField("m_Dragging",
        BindingFlags.NonPublic | BindingFlags.Instance);
      __scrollingField__ = typeof(ScrollRect).GetField("m_Scrolling",
        BindingFlags.NonPublic | BindingFlags.Instance);
    }

    public override void OnUpdate()
    {
      ForEach<UIScrollIsDragging, ScrollRect>((obj, scrollRect) =>
      {
        obj.isDragging = (bool)__draggingField__.GetValue(scrollRect);
        obj.isScrolling = (bool)__scrollingField__.GetValue(scrollRect);
      });
    }
  }
}
