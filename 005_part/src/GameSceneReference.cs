using UnityEngine;

/// <summary>
/// Holds a scene GameObject that other components fill in.
/// </summary>
public class GameSceneReference : AutoSystemData<GameSceneReference>
{
    public GameObject sceneObject;
}
