/// <summary>
/// Base class for scene scripts: UpdateSceneScriptsSystem calls the OnUpdate override of each one
/// every update.
/// </summary>
public class UpdatableSceneScript : AutoSystemData<UpdatableSceneScript>
{
    public virtual void OnUpdate() {}
}
