/*
 * baseSceneCount is how many leading build scenes stay loaded across loads.
 */
using UnityEngine;

public class SceneList : AutoSystemData<SceneList>
{
	public int baseSceneCount = 2;
}
