using UnityEngine;

/// <summary>
/// Holds the root GameSceneGroup, whose current scene counts as active.
/// </summary>
public class GameSceneManager : AutoSystemData<GameSceneManager>
{
    public GameSceneGroup rootScene { get; set; }
}
