/*
 * Links a character group to shape forces; forceMultiplier scales the push per unit of distance.
 */
using UnityEngine;

public class ConstrainedMassPhysics : AutoSystemData<ConstrainedMassPhysics>
{
	public GameObject targetGroupObject;
	public float forceMultiplier = 1000f;
}
