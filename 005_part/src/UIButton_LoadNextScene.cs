/// <summary>
/// When the click state reports a click, asks the referenced scene to finish with no delay by
/// setting its SceneFinishedState wait flag and zeroing the remaining delay.
/// </summary>
public class UIButton_LoadNextScene : AutoSystemData<UIButton_LoadNextScene> {
    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((UIButton_LoadNextScene obj, ButtonClickState clickState, GameSceneReference sceneRef) => {
                if (!clickState.clicked)
                    return;
                
                var sceneFinishedState = sceneRef.sceneObject.GetComponent<SceneFinishedState>();
                sceneFinishedState.waitingForFinish = true;
                sceneFinishedState.remainingDelay = 0f;
            });
        }
    }
}
