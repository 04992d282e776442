/// <summary>
/// Calls OnUpdate on each UpdatableSceneScript instance, which runs the subclass override.
/// </summary>
public class UpdateSceneScriptsSystem : SimpleSystem<UpdatableSceneScript>
{
    protected override void OnUpdateInstance(UpdatableSceneScript obj)
    {
        obj.OnUpdate();
    }
}
