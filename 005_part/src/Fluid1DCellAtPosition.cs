/*
 * Holds the fluid cell value sampled at this object's position.
 */
using Playables.Actions;
using Unity.Mathematics;

public class Fluid1DCellAtPosition : AutoSystemData<Fluid1DCellAtPosition>
{
	public float2 cell;
}
