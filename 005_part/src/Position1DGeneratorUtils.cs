/*
 * Adds evenly spaced values across a FloatRangeComponent's range when the generator object has a
 * SubdivideRangePositionGenerator, appending to the list without clearing it.
 */
using Unity.Collections;
using UnityEngine;

public static class Position1DGeneratorUtils
{
    public static void Generate(GameObject generatorObj, NativeList<float> positions)
    {
        var subdivide = generatorObj.GetComponent<SubdivideRangePositionGenerator>();
        if (subdivide)
        {
            var rangeComp = generatorObj.GetComponent<FloatRangeComponent>();
            var length = FloatRangeUtils.GetLength(rangeComp.range);
            // Length 10 with itemLength 3 gives floor(3.33)+1 = 4 values, at normalized 0, 1/3,
            // 2/3 and 1.
            var itemsCount = Mathf.FloorToInt(length / subdivide.itemLength) + 1;
            for (var i = 0; i < itemsCount; i++)
            {
                var normalized = Mathf.InverseLerp(0, itemsCount - 1, i);
                var val = FloatRangeUtils.GetValue(rangeComp.range, normalized);
                positions.Add(val);
            }
        }
    }
}
