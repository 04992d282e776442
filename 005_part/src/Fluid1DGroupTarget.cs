/*
 * Points at the group object whose lines other components act on.
 */
using Playables.Actions;
using UnityEngine;

public class Fluid1DGroupTarget : AutoSystemData<Fluid1DGroupTarget>
{
	public GameObject targetGroup;
}
