/*
 * Whenever a character's CharacterInputObjectState is enabled or disabled, both cases go to the
 * same CreateOrDestroyInputObjectIfNeeded call, which works from the state's fields.
 */
using UnityEngine;

public class CharacterInputObjectManagerReactiveEnableSystem : ReactiveEnableSystem<CharacterInputObjectState>
{
    protected override void OnEnable(CharacterInputObjectState obj)
    {
        CharacterInputObjectUtils.CreateOrDestroyInputObjectIfNeeded(obj);
    }
}

public class CharacterInputObjectManagerReactiveDisableSystem : ReactiveDisableSystem<CharacterInputObjectState>
{
    protected override void OnDisable(CharacterInputObjectState obj)
    {
        CharacterInputObjectUtils.CreateOrDestroyInputObjectIfNeeded(obj);
    }
}
