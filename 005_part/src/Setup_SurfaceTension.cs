/*
 * Sets the x-range of a surface-tension force to the left half of a `WorldRectangle`.
 */
using UnityEngine;

public class Setup_SurfaceTension : AutoSystemData<Setup_SurfaceTension> {
	public GameObject rectangleObject;
	public GameObject forceObject;
	private float relativeWidth = 0.5f;

	#region System

	public class SetupSys : SimpleSystem<Setup_SurfaceTension> {
		protected override void OnUpdateInstance(Setup_SurfaceTension obj) {
			var rect = obj.rectangleObject.GetComponent<WorldRectangle>().rect;
			// `relativeWidth` is fixed at 0.5. Example: a rectangle from x 0 to 10 gives a strip
			// from 0 to 5.
			var rect1 = new Rect(rect.xMin, rect.yMin, rect.width * obj.relativeWidth, rect.height);
			var tension = obj.forceObject.GetComponent<ForceBufferForce_SurfaceTension>();
			// The range is built with the strip's right edge first, giving `FloatRange(5, 0)` in
			// that example.
			tension.xRange = new FloatRange(rect1.xMax,rect1.xMin);
		}
	}

	#endregion
}
