using System;
using UnityEngine.Experimental.LowLevel;

/// <summary>
/// Splices a system into a copy of a player loop, under the entry of type TGroup.
/// </summary>
public static class PlayerLoopUtils
{
    public enum InsertMode
    {
        before,
        after,
    }

    /// <summary>
    /// Returns a copy of loop in which the first entry of type TGroup, searched depth first, runs
    /// system before (the default) or after its other sub-systems.
    /// </summary>
    public static PlayerLoopSystem InsertInGroup<TGroup>(PlayerLoopSystem loop, IUpdatableSystem system, InsertMode mode = InsertMode.before)
    {
        Insert(ref loop, typeof(TGroup), system, mode);
        return loop;
    }

    private static bool Insert(ref PlayerLoopSystem loop, Type group, IUpdatableSystem system, InsertMode mode)
    {
        var subSystems = loop.subSystemList ?? new PlayerLoopSystem[0];
        if (loop.type == group)
        {
            var entry = new PlayerLoopSystem { type = system.GetType(), updateDelegate = system.OnUpdate };
            var list = new PlayerLoopSystem[subSystems.Length + 1];
            Array.Copy(subSystems, 0, list, mode == InsertMode.before ? 1 : 0, subSystems.Length);
            list[mode == InsertMode.before ? 0 : subSystems.Length] = entry;
            loop.subSystemList = list;
            return true;
        }

        var copy = (PlayerLoopSystem[])subSystems.Clone();
        for (int i = 0; i < copy.Length; i++)
        {
            if (Insert(ref copy[i], group, system, mode))
            {
                loop.subSystemList = copy;
                return true;
            }
        }
        return false;
    }
}
