/*
 * Marks ButtonClickState as clicked on pointer down, or when a pointer enters while still eligible
 * for a click, so a press that slides onto the button also counts.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// Systems
/// </summary>

public class UIButtonTouchedEvent : AutoSystemData<UIButtonTouchedEvent>, IPointerEnterHandler, IPointerDownHandler
{
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (eventData.eligibleForClick)
		{
			GetComponent<ButtonClickState>().clicked = true;
		}
    }
    
	public void OnPointerDown(PointerEventData eventData)
	{
		GetComponent<ButtonClickState>().clicked = true;
    }
}
