/*
 * Marks this object's SceneFinishedState as waiting for finish once the source condition is true.
 * The code here only sets the flag and never clears it.
 */
using UnityEngine;

public class GameplayConditionToSceneFinished : AutoSystemData<GameplayConditionToSceneFinished>
{
    public GameObject source;

    public class Sys : SimpleSystem<GameplayConditionToSceneFinished>
    {
        protected override void OnUpdateInstance(GameplayConditionToSceneFinished obj)
        {
            // An unassigned source disables the check entirely.
            if (obj.source == null)
                return;

            BoolValue sourceBoolValue = obj.source.GetComponent<BoolValue>();
            var sceneFinishedState = obj.GetComponent<SceneFinishedState>();

            if (sourceBoolValue.isTrue)
            {
                sceneFinishedState.waitingForFinish = true;
            }
        }
    }
}
