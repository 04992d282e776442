/*
 * Each update tilts this transform about its local z axis by one of two fixed angles, chosen by
 * which way the referenced Direction2D points horizontally.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;

/// <summary>
/// Systems
/// </summary>

public class AngleFromStreamDir : AutoSystemData<AngleFromStreamDir> 
{
	public GameObject directionObject;
	public float outputAngle = 45.0f;
	public float invertedOutputAngle = -45.0f;

	public class Sys : SimpleSystem<AngleFromStreamDir>
	{
		protected override void OnUpdateInstance(AngleFromStreamDir obj)
		{
			var dir = obj.directionObject.GetComponent<Direction2D>().direction;

			// A leftward direction (x below zero) gets invertedOutputAngle; an x of zero or more,
			// such as (0, 1), falls to outputAngle, which defaults to 45.
			if (dir.x < 0)
			{
				obj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, obj.invertedOutputAngle);
			}
			else
			{
				obj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, obj.outputAngle);
			}
        }
    }
}
