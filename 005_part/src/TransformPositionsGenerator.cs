/*
 * Appends the world positions of the generator's direct children to the list in child order,
 * dropping z; grandchildren are not visited.
 */
using Unity.Collections;
using UnityEngine;

public class TransformPositionsGenerator : MonoBehaviour
{
}

internal static class TransformPositionsGeneratorUtils
{
    public static void Generate(TransformPositionsGenerator transformPositionsGenerator, NativeList<Vector2> positions)
    {
        for (int i = 0; i < transformPositionsGenerator.transform.childCount; i++)
        {
            var pos = transformPositionsGenerator.transform.GetChild(i).position;

            positions.Add(pos);
        }
    }
}
