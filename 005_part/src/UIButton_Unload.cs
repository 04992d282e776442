/// <summary>
/// On click, requests that the referenced scene's group move on with a null next scene. If
/// showCredits is set, the group's loading state is first given its credits state as the custom
/// next state.
/// </summary>
public class UIButton_Unload : AutoSystemData<UIButton_Unload> {
    public bool showCredits;

    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((UIButton_Unload obj, ButtonClickState clickState, GameSceneReference sceneRef) => {
                if (!clickState.clicked)
                    return;
                
                var scene = sceneRef.sceneObject.GetComponent<GameScene>();

                if (obj.showCredits) {
                    var loadingState = scene.sceneGroup.loadingState.GetComponent<UIStateLoading>();
                    loadingState.customNextState = loadingState.creditsState;    
                }
                
                scene.sceneGroup.nextScene = null;
                scene.sceneGroup.isNextSceneRequested = true;
            });
        }
    }
}
