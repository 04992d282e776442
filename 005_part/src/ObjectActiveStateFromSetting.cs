/// <summary>
/// Each update, copies the boolean setting read from settingObject onto targetObject's own active
/// flag, calling SetActive only when the two differ.
/// </summary>
public class ObjectActiveStateFromSetting : AutoSystemData<ObjectActiveStateFromSetting>
{
    public UnityEngine.GameObject targetObject;
    public UnityEngine.GameObject settingObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ObjectActiveStateFromSetting obj) =>
            {
                var isActive = GameSettingsUtils.GetBool(obj.settingObject);

                if (isActive != obj.targetObject.activeSelf)
                {
                    obj.targetObject.SetActive(isActive);
                }
            });
        }
    }
}
