/*
 * Stores each frame's unscaled delta time and its reciprocal as frames per second, and adds the
 * delta to a history created with capacity 120.
 */
using Playables.LineMeshGenerator;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DeltaTimeDebug : AutoSystemData<DeltaTimeDebug>
{
  public float deltaTime;

  public float fps;

  public ValueHistory<float> deltaTimeHistory = new(120);

  public class Sys : SimpleSystem<DeltaTimeDebug>
  {
    protected override void OnUpdateInstance(DeltaTimeDebug obj)
    {
      obj.deltaTime = Time.unscaledDeltaTime;
      // For example, a delta of 0.02 s gives 50 fps.
      obj.fps = 1f / obj.deltaTime;

      obj.deltaTimeHistory.Add(obj.deltaTime);
    }
  }
}
