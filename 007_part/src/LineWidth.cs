/*
 * Holds one width for each line point in a persistent native list. The list is resized each update
 * to the LinePositions count, so width systems can index every point.
 */
using Playables.SystemFramework;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class LineWidth : AutoSystemData<LineWidth>
{
    public NativeList<float> widths;
    
    void Awake()
    {
        widths = new NativeList<float>(Allocator.Persistent);
    }

    void OnDestroy()
    {
        widths.Dispose();
    }

    public class InitCountFromLineSys : SimpleSystem<LineWidth>
    {
        protected override void OnUpdateInstance(LineWidth obj)
        {
            var positions = obj.GetComponent<LinePositions>().positions;
            NativeListUtils.Resize(obj.widths, positions.Length);
        }
    }
}
