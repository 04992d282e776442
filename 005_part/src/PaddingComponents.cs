/*
 * Offers two ways to fill a PaddingComponent every update. One uses the object's own RectTransform
 * rect and pivot; the other uses the camera group's viewport size combined with paddingMultiplier,
 * whose sides all default to 1.
 */
using Playables.Actions;
using UnityEngine;

public class PaddingFromRectTransform : AutoSystemData<PaddingFromRectTransform>
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach<PaddingFromRectTransform, RectTransform, PaddingComponent>((obj, rectTransform, padding) =>
			{
				padding.padding = PaddingUtils.GetPaddingFromPivot(rectTransform.rect, rectTransform.pivot);
			});
		}
	}
}

public class PaddingFromScreen : AutoSystemData<PaddingFromScreen>
{
	public Padding paddingMultiplier = new Padding { left = 1f, right = 1f, top = 1f, bottom = 1f };

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach<PaddingFromScreen, PaddingComponent>((obj, padding) =>
			{
				var viewportRect = FirstInstance<CameraGroup>.Object.viewport.viewRect.boundsRect;
				padding.padding = PaddingUtils.GetPadding(viewportRect.size) * obj.paddingMultiplier;
			});
		}
	}
}
