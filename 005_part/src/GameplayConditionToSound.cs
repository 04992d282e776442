/// <summary>
/// Keeps one sound instance playing while the condition is true and stops and destroys it once the
/// condition turns false. The instance field ensures no second sound starts while one already
/// exists. The flag is read through BoolValueReferenceUtils, so it may come from a referenced
/// object.
/// </summary>
public class GameplayConditionToSound : AutoSystemData<GameplayConditionToSound>
{
    public SoundDefinition sound;
    internal SoundInstance instance;

    public class Sys : SimpleSystem<GameplayConditionToSound>
    {
        protected override void OnUpdateInstance(GameplayConditionToSound obj)
        {
            var sourceBoolValue = BoolValueReferenceUtils
                .GetBoolValueReferenceObject(obj.gameObject)
                .GetComponent<BoolValue>();

            if (sourceBoolValue.isTrue)
            {
                if (!obj.instance)
                {
                    obj.instance = SoundInstanceUtils.Play(obj.sound, obj.gameObject, 1f, 1f);
                }
            }
            else if (obj.instance)
            {
                obj.instance.StopAndDestroy();
                obj.instance = null;
            }
        }
    }
}
