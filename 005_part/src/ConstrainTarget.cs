/*
 * Names the object a shape constraint moves instead of its holder.
 */
using UnityEngine;

public class ConstrainTarget : AutoSystemData<ConstrainTarget>
{
	public GameObject targetObject;
}
