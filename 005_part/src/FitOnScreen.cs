/*
 * Scales an object's RectTransform so its Size matches the camera group's viewport by a chosen
 * mode. It then marks child Bezier curves as changed so they rebuild against the new size. It runs
 * once per instance, since requiresUpdate is cleared after the first pass.
 */
using System;
using System.Collections.Generic;
using Playables.Actions;
using UnityEngine;
using Playables.Bezier;

public class FitOnScreen : AutoSystemData<FitOnScreen>
{
	public enum Mode
	{
		Fit, Fill, Stretch, FitVertical, FitHorizontal
	}

	public Mode mode = Mode.Fill;
	private bool requiresUpdate = true;

	public class Sys : SimpleSystem<FitOnScreen>
	{
		private List<BezierCurve3D> curves = new List<BezierCurve3D>();

		protected override void OnUpdateInstance(FitOnScreen obj)
		{
			if (!obj.requiresUpdate)
			{
				return;
			}
			var objRectTransform     = obj.GetComponent<RectTransform>();
			var objSize              = obj.GetComponent<Size>().size;
			var cameraGroupViewRect = FirstInstance<CameraGroup>.Object.viewport.viewRect.boundsRect;
			var viewportSize         = cameraGroupViewRect.size;
			var referenceRatio = objSize.x / objSize.y;
			var viewportRatio  = viewportSize.x / viewportSize.y;
			var r              = Vector2.one;
			switch (obj.mode)
			{
				case Mode.Fit:
					// Fit scales by the tighter axis. A 16:9 object in a 4:3 viewport has
					// viewportRatio below referenceRatio, so it fits horizontally and leaves space
					// above and below; Fill does the reverse and overflows.
					if (viewportRatio < referenceRatio) goto case Mode.FitHorizontal; else goto case Mode.FitVertical;
				case Mode.Fill:
					if (viewportRatio < referenceRatio) goto case Mode.FitVertical; else goto case Mode.FitHorizontal;
				case Mode.Stretch:
					r.x = viewportSize.x / objSize.x;
					r.y = viewportSize.y / objSize.y;
					break;
				case Mode.FitHorizontal:
					r.x = viewportSize.x / objSize.x;
					r.y = r.x;
					break;
				case Mode.FitVertical:
					r.y = viewportSize.y / objSize.y;
					r.x = r.y;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			objSize  *= r;

			// Tiny size differences are ignored, so the curves are not marked changed without
			// need.
			if ((objSize - objRectTransform.sizeDelta).sqrMagnitude > 0.001f)
			{
				objRectTransform.sizeDelta = objSize;
				obj.GetComponentsInChildren(curves);
				for (var c = 0; c < curves.Count; c++)
				{
					curves[c].hasChanged = true;
				}
			}
			obj.requiresUpdate = false;
		}
	}
}
