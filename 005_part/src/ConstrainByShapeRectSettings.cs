/*
 * Per-side switches read by the rectangle constraint; a false side is left unbounded.
 */
using UnityEngine;

public class ConstrainByShapeRectSettings : AutoSystemData<ConstrainByShapeRectSettings>
{
	public bool constrainMinX;
	public bool constrainMaxX;
	public bool constrainMinY;
	public bool constrainMaxY;
}
