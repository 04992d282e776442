/*
 * Chooses which transform axis, X or Y, feeds the object's Direction2D.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Direction2DFromTransform : AutoSystemData<Direction2DFromTransform>
{
	public enum SourceAxis
	{
		X,
		Y,
	}
	
	public SourceAxis sourceAxis = SourceAxis.X;
}
