/*
 * Combines BoolValues into AND groups. A group's BoolValue ends up true only if every source
 * object's BoolValue is true, and sources may themselves be groups. The pre-latch system clears
 * each group flag to false. The group system first sets every group true, then resolves each group
 * depth-first so that nested groups are final before their parents read them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameplayConditionGroup : AutoSystemData<GameplayConditionGroup>
{
    public List<GameObject> sources;
    internal bool wasRefreshed;
}

public class GameplayConditionGroupPreLatchSystem : SimpleSystem<GameplayConditionGroup>
{
    protected override void OnUpdateInstance(GameplayConditionGroup obj)
    {
        BoolValue result = obj.GetComponent<BoolValue>();
        result.isTrue = false;
    }
}

public class GameplayConditionGroupSystem : UpdateSystem
{
    public override void OnUpdate()
    {
        AllInstances<GameplayConditionGroup>.list.PrepareDo();
        FastList<GameplayConditionGroup> fastList = AllInstances<GameplayConditionGroup>.list.objects;
        int fastListCount = fastList.Count;

        // This pass has to reset every group before any recursion starts. Otherwise a nested group
        // reached later could be read with last update's wasRefreshed flag and value.
        for (int i = 0; i < fastListCount; i++)
        {
            GameplayConditionGroup obj = fastList[i];
            obj.wasRefreshed = false;
            BoolValue result = obj.GetComponent<BoolValue>();
            result.isTrue = true;
        }

        for (int i = 0; i < fastListCount; i++)
        {
            RefreshGroupRecursive(fastList[i]);
        }

        AllInstances<GameplayConditionGroup>.list.FinishDo();
    }

    private static void RefreshGroupRecursive(GameplayConditionGroup obj)
    {
        // wasRefreshed makes each group resolve only once per update and also breaks cycles. A
        // group reached again while it is still resolving returns at once, and its parent then
        // reads its flag as still true.
        if (obj.wasRefreshed)
        {
            return;
        }
        obj.wasRefreshed = true;

        bool readyForChildren = true;
        for (int i = 0; i < obj.sources.Count; i++)
        {
            var sourceGroup = obj.sources[i].GetComponent<GameplayConditionGroup>();
            if (sourceGroup)
            {
                RefreshGroupRecursive(sourceGroup);
            }

            // Every source needs a BoolValue. Example: sources B and C, where group B resolves
            // true and plain C is false, gives false. An empty source list leaves the group true.
            readyForChildren &= obj.sources[i].GetComponent<BoolValue>().isTrue;
        }

        obj.GetComponent<BoolValue>().isTrue &= readyForChildren;
    }
}
