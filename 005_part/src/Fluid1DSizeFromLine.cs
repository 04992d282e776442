/*
 * Keeps a Fluid1D's cell arrays sized to the line, with one cell per gap between consecutive line
 * lengths, and copies the line's total length.
 */
using Playables.Actions;
using UnityEngine;
using Unity.Mathematics;

public class Fluid1DSizeFromLine : AutoSystemData<Fluid1DSizeFromLine>
{
	public class Sys : SimpleSystem<Fluid1DSizeFromLine>
	{
		protected override void OnUpdateInstance(Fluid1DSizeFromLine obj)
		{
			var  target             = obj.GetComponent<Fluid1D>();
			var  line               = obj.GetComponent<LineLength>();
			var  numberOfLineCells = line.lengthsAlongLine.Length - 1;
			if (target.cell.Length != numberOfLineCells)
			{
				// Resizing refills every cell from a linear ramp between the two pool values,
				// discarding the old contents.
				target.cell.ResizeUninitialized(numberOfLineCells);
				target.prevCell.ResizeUninitialized(numberOfLineCells);
				target.interpolatedCell.ResizeUninitialized(numberOfLineCells);
				var startValue = target.pressurePoolStart;
				var endValue   = target.pressurePoolEnd;
				for (var i = 0; i < target.cell.Length; i++)
				{
					// t is i over the cell count, so with 4 cells t runs 0, 0.25, 0.5, 0.75 and
					// never reaches the end value.
					var t = Mathf.InverseLerp(0f, target.cell.Length, i);
					var value = (Fluid1DCell)math.lerp(startValue, endValue, t);
					target.cell[i]             = value;
					target.prevCell[i]         = target.cell[i];
					target.interpolatedCell[i] = target.cell[i];
				}
			}
			target.length          = line.length;
		}
	}
}
