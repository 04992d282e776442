/*
 * Enableable receiver of a callback named OnLoadSceneState for loading scene state.
 */
using UnityEngine;

public interface ILoadSceneStateHandler : IEnableable
{
    void OnLoadSceneState();
}
