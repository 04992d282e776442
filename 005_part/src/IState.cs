/*
 * State contract with OnEnterState and OnExitState hooks and no update method.
 */
using UnityEngine;

public interface IState
{
    void OnEnterState();
    void OnExitState();
}
