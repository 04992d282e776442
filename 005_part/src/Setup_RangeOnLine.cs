/*
 * Each update, turns normalizedRange into an absolute range along the line's LineLength and stores
 * it in the FloatRangeComponent that the 1D position generator reads. For example, 0.25..0.75 on
 * length 8 gives 2..6.
 */
using UnityEngine;

public class Setup_RangeOnLine : AutoSystemData<Setup_RangeOnLine>
{
    public GameObject lineObject;
    public FloatRange normalizedRange;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((Setup_RangeOnLine obj, FloatRangeComponent floatRangeComp) =>
            {
                var lineLen = obj.lineObject.GetComponent<LineLength>();
                floatRangeComp.range.min = obj.normalizedRange.min * lineLen.length;
                floatRangeComp.range.max = obj.normalizedRange.max * lineLen.length;
            });
        }
    }
}
