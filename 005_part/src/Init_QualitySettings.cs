/*
 * Logs the system memory size, then sets the master texture limit to 1 (half-resolution textures)
 * below 1800 MB or to 0 otherwise; on WebGL it returns early and leaves the limit unchanged.
 */
using UnityEngine;

public class Init_QualitySettings
: UpdateSystem
{
  static readonly AdvancedLog Debug = new AdvancedLog("") { mode = AdvancedLog.Mode.Console, prefix = "Init Quality" };

  public override void OnUpdate()
  {
     Debug.Log("memory: " + SystemInfo.systemMemorySize);
     if (Application.platform == RuntimePlatform.WebGLPlayer) {
         Debug.Log("use full resolution textures for webgl");
         return;
     }
     int res = 0;
     var lowResThreshold = 1800;

     // For example, 1024 MB gives a limit of 1, while 2048 MB keeps 0.
     if (SystemInfo.systemMemorySize < lowResThreshold)
        res = 1;

     Debug.Log("set master texture limit: " + res);
     QualitySettings.masterTextureLimit = res;
  }
}
