/*
 * Scales root canvases so the UI keeps a similar physical size across screens. Each update derives
 * a DPI ratio from the screen, or from an override, against referenceDpi, and scales the
 * pixel-height band by that ratio. That ratio is the starting scale factor; screens taller or
 * shorter than the band stretch it further. The system also runs in edit mode and writes
 * scaleFactor only when the value changes.
 */
using UnityEngine;
using System.Linq;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;




/// <summary>
/// Systems
/// </summary>

[ExecuteAlways]
public class UICanvasScaleOutputMultiplierFromScreenSize : AutoSystemData<UICanvasScaleOutputMultiplierFromScreenSize> 
{
	public bool overrideDpiEnabled;

	/// <summary>
	/// With a physicalDpi of 263 the ratio is 1 and the band is 960 to 1536 pixels; at 526 DPI the
	/// band becomes 1920 to 3072.
	/// </summary>
	public float referenceDpi = 263;
    public float maxPixelHeight = 1536;
    public float minPixelHeight = 960;
	public float overrideDpi = 96.0f;


    /// <summary>
    /// The last scale factor written, compared so that scaleFactor is assigned only on a change.
    /// </summary>
    float prevScaleFactor = 1.0f;
    
	float currMinPixelHeight;
    float currMaxPixelHeight;
	float dpiRatio;
	float currentDpi;

	[RunInEditMode]
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UICanvasScaleOutputMultiplierFromScreenSize, Canvas>(
				(UICanvasScaleOutputMultiplierFromScreenSize obj, Canvas canvas) =>
					{
                        var screenManager = FirstInstance<ScreenManager>.Object;
						
						// Nested canvases take their scale from their root, so only root canvases
						// are set.
						if (!canvas.isRootCanvas)
						{
							return;
						}
						
						obj.currentDpi = obj.overrideDpiEnabled ? obj.overrideDpi : screenManager.physicalDpi;
						obj.dpiRatio = obj.currentDpi / obj.referenceDpi;
						obj.currMinPixelHeight = obj.minPixelHeight * obj.dpiRatio;
						obj.currMaxPixelHeight = obj.maxPixelHeight * obj.dpiRatio;

						// by default, approach the reference point by
						// adjusting the canvas scale to the screen dot-per-pixel.
						float new_s = obj.dpiRatio;

						if (Screen.height > obj.currMaxPixelHeight)
						{
							// Example at a ratio of 1: a 2048-pixel screen gives 2048 / 1536 ≈
							// 1.33, a 720-pixel screen takes the next branch and gives 720 / 960 =
							// 0.75, and any height inside the band keeps 1.
							new_s *= Screen.height / obj.currMaxPixelHeight;
						}
						else if (Screen.height < obj.currMinPixelHeight)
						{
							new_s *= Screen.height / obj.currMinPixelHeight;
						}

						// The floor of 0.01 stops a zero factor, such as one from a zero screen
						// height, from reaching the canvas.
						new_s = Mathf.Max(new_s, 0.01f);
						if (new_s != obj.prevScaleFactor)
                        {
							canvas.scaleFactor = new_s;
							obj.prevScaleFactor = new_s;
                        }
                    });
		}
    }
}
