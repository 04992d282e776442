/*
 * When a DebugOutput component is present, draws each buffered force as a blue arrow from its
 * element's position.
 */
using UnityEngine;

public class ForceBuffer_ShowDebugSystem : SimpleSystem<ForceBuffer>
{
  protected override void OnUpdateInstance(ForceBuffer obj)
  {
    if (!obj.GetComponent<DebugOutput>()) return;

    for (int i = 0; i < obj.forces.Length; i++)
    {
      DebugExtension.DebugArrow2D((Vector2)obj.positions[i], (Vector2)obj.forces[i] * 0.001f, Color.blue, 0.4f, 0);
    }
  }
}
