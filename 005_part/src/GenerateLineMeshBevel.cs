using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Keeps a line's strip as thick at its corners as along its straight parts: an inner point's
/// width grows by 1 / cos of half its turn, up to twice, beyond which the corner is bevelled.
/// </summary>
public class GenerateLineMeshBevel : AutoSystemData<GenerateLineMeshBevel>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((GenerateLineMeshBevel obj, LinePositions line, LineWidth width) =>
            {
                var positions = line.positions;
                var widths = width.widths;
                for (int i = 1; i < positions.Length - 1 && i < widths.Length; i++)
                {
                    var before = math.normalizesafe(positions[i] - positions[i - 1]);
                    var after = math.normalizesafe(positions[i + 1] - positions[i]);
                    var halfTurnCos = math.sqrt(math.saturate((1f + math.dot(before, after)) * 0.5f));
                    widths[i] /= math.max(halfTurnCos, 0.5f);
                }
            });
        }
    }
}
