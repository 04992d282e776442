/*
 * Stores a scalar position and velocity for a body.
 */
using Playables.Actions;
using UnityEngine;

public class FallingBody : AutoSystemData<FallingBody>
{
	public float position;

	public float velocity;
}
