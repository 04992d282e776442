/*
 * When a group is enabled, it adopts every Character found under it in the hierarchy, inactive
 * ones included, that is not already in its list.
 */
using System.Collections.Generic;

public class CharacterGroupFindChildrenOnEnableSystem : ReactiveEnableSystem<CharacterGroup>
{
    /// <summary>
    /// A static buffer shared by all calls. It is cleared before and after use, so no Character
    /// references linger between enables.
    /// </summary>
    private static List<Character> tempChars = new List<Character>();

    protected override void OnEnable(CharacterGroup obj)
    {
        tempChars.Clear();
        obj.GetComponentsInChildren<Character>(true, tempChars);
        for (int i = 0; i < tempChars.Count; i++)
        {
            if (!obj.groupObjects.Contains(tempChars[i]))
            {
                CharacterGroupUtils.Add(obj, tempChars[i]);
            }
        }

        tempChars.Clear();
    }
}
