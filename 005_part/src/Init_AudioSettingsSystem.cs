/*
 * Reads the current audio configuration, sets a DSP buffer size of 1024 on the Windows player or
 * editor and 256 elsewhere, then re-applies it with AudioSettings.Reset.
 */
using UnityEngine;

public class Init_AudioSettingsSystem
: UpdateSystem
{
  public override void OnUpdate()
  {
     var c = AudioSettings.GetConfiguration();
     if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        c.dspBufferSize = 1024;
     else
        c.dspBufferSize = 256;
     AudioSettings.Reset(c);
  }
}
