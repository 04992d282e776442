/*
 * Holds a wave's pending per-target entries, which the Wave_ systems remove once due.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveComponent : AutoSystemData<WaveComponent> {
    public GameObject lastActiveObject;
    public List<WaveData> actionWaveData = new List<WaveData>();
}
