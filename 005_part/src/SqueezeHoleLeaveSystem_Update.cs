/// <summary>
/// Frees a hole once its occupant is no longer a squeeze character. It raises wobble for the hole
/// animation, empties the slot, increments an IntValue counter if one is present and, if
/// autoFlutschOnDrag is set, turns autoFlutsch on.
/// </summary>
public class SqueezeHoleLeaveSystem_Update : SimpleSystem<SqueezeHole>
{
    protected override void OnUpdateInstance(SqueezeHole obj)
    {
        var slot = obj.GetComponent<Slot>();
        if (slot.content && slot.content.GetComponent<CharacterWrapper>().representation.type != CharacterRepresentationType.SqueezeCharacter)
        {
            obj.wobble = true;
            slot.content = null;
            var intValue = obj.GetComponent<IntValue>();
            if (intValue)
            {
                intValue.value++;
            }

            if (obj.autoFlutschOnDrag)
            {
                obj.autoFlutsch = true;
            }
        }
    }
}
