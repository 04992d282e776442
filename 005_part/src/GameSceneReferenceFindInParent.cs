/// <summary>
/// Marker asking its reactive system to point GameSceneReference at the enclosing GameScene.
/// </summary>
public class GameSceneReferenceFindInParent : AutoSystemData<GameSceneReferenceFindInParent>
{
}
