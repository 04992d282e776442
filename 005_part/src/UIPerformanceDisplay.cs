/*
 * Writes a performance readout into the object's TextMeshProUGUI each update. It uses the
 * DeltaTimeDebug and FrameTickDebug components on the same object and the FpsManager settings.
 * Each rate is the reciprocal of an average interval; for example, an average delta of 0.016 s
 * shows as 62.50 fps.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPerformanceDisplay : AutoSystemData<UIPerformanceDisplay>
{
  public class Sys : SimpleSystem<UIPerformanceDisplay>
  {
    protected override void OnUpdateInstance(UIPerformanceDisplay obj)
    {
      var deltaTimeDebug = obj.GetComponent<DeltaTimeDebug>();
      var frameTickDebug = obj.GetComponent<FrameTickDebug>();

      var fpsManager = FirstInstance<FpsManager>.Object;

      var stb = new StringBuilder();

      // Recorded tick counts are listed with no decimals.
      stb.AppendLine("Ticks: " + frameTickDebug.tickCountHistory.GetCommaSeperatedString("{0:0}"));

      stb.AppendLine($"Tick fps: {1f / frameTickDebug.realTickDeltaTime.GetAvg():0.00}");

      stb.AppendLine();

      stb.AppendLine($"Unity fps: {1f / deltaTimeDebug.deltaTimeHistory.GetAvg():0.00}");

      stb.AppendLine($"Vsync: {fpsManager.vsyncCount}");
      stb.AppendLine($"Refresh Rate: {fpsManager.refreshRate}");
      stb.AppendLine($"Desired fps: {fpsManager.desiredFrameRate}");
      stb.AppendLine($"Target fps: {fpsManager.targetFrameRate}");

      obj.GetComponent<TextMeshProUGUI>().text = stb.ToString();
    }
  }
}
