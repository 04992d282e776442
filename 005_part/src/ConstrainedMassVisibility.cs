/*
 * Marks an object whose target group's visibility is driven by a shape.
 */
using UnityEngine;

public class ConstrainedMassVisibility : AutoSystemData<ConstrainedMassVisibility>
{
	public GameObject targetGroupObject;
}
