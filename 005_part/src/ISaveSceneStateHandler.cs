/*
 * Enableable receiver of a callback named OnSaveSceneState for saving scene state.
 */
using UnityEngine;

public interface ISaveSceneStateHandler : IEnableable
{
    void OnSaveSceneState();
}
