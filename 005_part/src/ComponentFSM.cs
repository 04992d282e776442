/*
 * Runs a state machine whose states are components on this object: callers set nextState, and
 * ChangeStateSys applies it each update by exiting the old state, recording it as previous and
 * entering the new one.
 */
using UnityEngine;

public class ComponentFSM : AutoSystemData<ComponentFSM>, IPoolReturnHandler
{
	private IState m_currentState;
	private IState m_previousState;
	private IState m_nextState;
	
	public IState currentState { get { return m_currentState; } private set { m_currentState = value; } }
	public IState previousState { get { return m_previousState; } private set { m_previousState = value; } }
	public IState nextState { get { return m_nextState; } set { m_nextState = value; } }

	private float m_enterTime;

	public float enterTime { get { return m_enterTime; } set { m_enterTime = value; } }

	/// <summary>
	/// Uses GetComponent, so it returns the first component of type T on this object, or null.
	/// </summary>
	public T GetState<T>() where T : MonoBehaviour, IState
	{
		return GetComponent<T>();
	}
	
	public void SetStateByType<T>() where T : MonoBehaviour, IState
	{
		nextState = GetState<T>();
	}
	
	public static void ChangeStateNow (ComponentFSM componentFsm)
	{
		//Do nothing if it's the same state
		if (componentFsm.nextState == componentFsm.currentState) return;

		if (componentFsm.currentState != null)
		{
			componentFsm.currentState.OnExitState();
		}

		componentFsm.previousState = componentFsm.currentState;
		componentFsm.currentState = componentFsm.nextState;

		if (componentFsm.currentState != null)
		{
			// enterTime is stamped only when a non-null state is entered.
			componentFsm.enterTime = Time.time;
			componentFsm.currentState.OnEnterState();
		}
	}

	public class ChangeStateSys : SimpleSystem<ComponentFSM>
	{
		protected override void OnUpdateInstance(ComponentFSM obj)
		{
			ChangeStateNow(obj);
		}
	}
	
    #region Pooling Mechanism

    //Leave the current state when the character gets pooled
    public void ResetForPooling()
    {
        nextState = null;
        // With nextState null this exits the current state and leaves currentState null;
        // previousState is cleared after, since the switch just stored the exited state there.
        ChangeStateNow(this);
        previousState = null;
    }

    #endregion
}
