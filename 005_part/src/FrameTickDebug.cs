/*
 * Samples FrameTickManager every update into two histories of capacity 40: one for tick counts and
 * one for the real time between ticks. Each history is cleared once its count reaches its array
 * length, so it fills up and then restarts.
 */
using Playables.LineMeshGenerator;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FrameTickDebug : AutoSystemData<FrameTickDebug>
{
  internal ValueHistory<float> tickCountHistory = new(40);
  internal ValueHistory<float> realTickDeltaTime = new(40);

  public class Sys : SimpleSystem<FrameTickDebug>
  {
    protected override void OnUpdateInstance(FrameTickDebug obj)
    {
      if (obj.tickCountHistory.valueCount == obj.tickCountHistory.values.Length)
      {
        obj.tickCountHistory.Clear();
      }

      if (obj.realTickDeltaTime.valueCount == obj.realTickDeltaTime.values.Length)
      {
        obj.realTickDeltaTime.Clear();
      }

      var tickManager = FirstInstance<FrameTickManager>.Object;

      // A frame that ticks records 1; any other frame records the manager's skippedTickCount.
      obj.tickCountHistory.Add(tickManager.isTick ? 1 : tickManager.skippedTickCount);
      obj.realTickDeltaTime.Add(tickManager.realTickDeltaTime);
    }
  }
}
