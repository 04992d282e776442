/*
 * Rebuilds each group's hole list from the SqueezeHole components beneath it on every update, and
 * points each hole back at the group, which the spawner uses to place new characters.
 */
using UnityEngine;

public class SqueezeHoleGroupFromChildrenSystem_Update : SimpleSystem<SqueezeHoleGroup>
{
    protected override void OnUpdateInstance(SqueezeHoleGroup obj)
    {
        var source = obj.GetComponent<SqueezeHoleGroup>();
        obj.GetComponentsInChildren(source.holes);
        for (int holeIndex = 0; holeIndex < source.holes.Count; holeIndex++)
        {
            SqueezeHole hole = source.holes[holeIndex];
            hole.group = obj;
        }
    }
}
