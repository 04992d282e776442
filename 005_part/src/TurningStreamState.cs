/*
 * Tracks a turning stream through four stages. It stays Interactive until enough characters have
 * left, then NoMoreEntering until the count drops back to zero or the source group empties, then
 * Finishing until the leaving group empties, then Finished. Each update reads an IntValue and two
 * CharacterGroup sizes from referenced objects and advances at most one stage. On reaching
 * Finished it also sets an optional FinishedState.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;

/// <summary>
/// Systems
/// </summary>

public class TurningStreamState : AutoSystemData<TurningStreamState> 
{
	
	public enum State
	{
		Interactive,
		NoMoreEntering,
		Finishing,
		Finished
    }
    
    public GameObject sourceGroupObject;
    public GameObject leavingGroupObject;
	
	/// <summary>
	/// Number of leaving characters that ends the Interactive stage; with the default of 40, a
	/// leaving count of 40 or more moves to NoMoreEntering.
	/// </summary>
	public int requiredLeaveCount = 40;

    public GameObject leavingCountObject;
    public State state;
	
	public class UpdateStateSystem : SimpleSystem<TurningStreamState>
    {
	    protected override void OnUpdateInstance(TurningStreamState obj)
	    {
		    var leavingCountInt = obj.leavingCountObject.GetComponent<IntValue>();
		    
		    switch (obj.state)
		    {
				case State.Interactive:

					if (leavingCountInt.value >= obj.requiredLeaveCount)
					{
						obj.state = State.NoMoreEntering;
                    }
                    
					
					break;
					
				case State.NoMoreEntering:

					// A count back at zero returns to Interactive, and this check takes priority
					// over an empty source group.
					if (leavingCountInt.value == 0)
					{
						obj.state = State.Interactive;
						
					}
					else if (obj.sourceGroupObject.GetComponent<CharacterGroup>().groupObjects.Count == 0)
                    {
	                    obj.state = State.Finishing;
                    }
                    
					break;
					
				case State.Finishing:
					
					if (obj.leavingGroupObject.GetComponent<CharacterGroup>().groupObjects.Count == 0)
					{
						obj.state = State.Finished;
						
						var finishedState = obj.GetComponent<FinishedState>();
							
						// FinishedState is optional; without it, only the stage changes.
						if (finishedState)
						{
							finishedState.isFinished = true;
						}
                        
                    }

                    
					break;
				
				// Finished is final for this system; no case leaves it.
				case State.Finished:
					
					break;
		    }
	    }
    }
}
