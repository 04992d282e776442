/*
 * Speed dividing each target's distance along the wave direction into its delay.
 */
using UnityEngine;

public class WaveDelayLinear : AutoSystemData<WaveDelayLinear> {
    public float speed = 10f;
}
