/*
 * State for a falling character: the current and pending state, the falling object, and which
 * animation variant to use.
 */
using System;
using Playables.Actions;
using UnityEngine;

public class FallingCharacter : AutoSystemData<FallingCharacter>
{
	public State                           currentState;
	[NonSerialized] public State           nextState;
	public                 GameObject      fallingObject;
	public                 int             animationId;

	public enum State { NotInitialized, Falling, Touched, Finished }
}
