/// <summary>
/// On each enable, sets this object's GameSceneReference to the nearest GameScene on this object or
/// above it.
/// </summary>
public class GameSceneReferenceFindInParentReactiveSystem : ReactiveEnableSystem<GameSceneReferenceFindInParent>
{
    protected override void OnEnable(GameSceneReferenceFindInParent obj)
    {
        obj.GetComponent<GameSceneReference>().sceneObject = obj.GetComponentInParent<GameScene>().gameObject;
    }
}
