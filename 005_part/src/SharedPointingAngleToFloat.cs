/*
 * Each update, for objects that have a FloatValue, writes the pointing angle shared by a character
 * group into that value. The value is only written when the group has members and they all share a
 * pointing direction; otherwise it keeps its last value.
 */
using UnityEngine;

public class SharedPointingAngleToFloat : AutoSystemData<SharedPointingAngleToFloat>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<SharedPointingAngleToFloat, FloatValue>((obj, floatValue) =>
            {
                CharacterGroup group = obj.groupObject.GetComponent<CharacterGroup>();
                if (group.groupObjects.Count == 0)
                {
                    return;
                }

                if (CharacterGroupUtils.GroupSharesPointingDir(group))
                {
                    // Since the members share a direction, the first one stands for the whole
                    // group.
                    CharacterPointingState firstCharacterPointingState = group.groupObjects[0].GetComponent<CharacterPointingState>();
                    floatValue.value = mathutils.vectorToAngle(firstCharacterPointingState.pointAtDirection);
                }
            });
        }
    }

    public GameObject groupObject;
}
