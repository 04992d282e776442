/*
 * Settings and request queue for a sound that may be requested many times at once, with volume and
 * pitch ranges that shift from single to saturated values as concurrent plays rise.
 */
using System;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class SaturatedSoundPlayer : AutoSystemData<SaturatedSoundPlayer>
{
    public SoundDefinition sound;
    public int maxPlayCountPerFrame = 10;
    public FloatRange pitchRangeSingle;
    public FloatRange pitchRangeSaturated;
    public FloatRange volumeRangeSingle;
    public FloatRange volumeRangeSaturated;
    public FloatRange saturationRange;

    /// <summary>
    /// Sorted by distance, trimmed by SaturatedSoundDistanceFilter, played and then cleared by the
    /// systems that work on this player.
    /// </summary>
    internal List<SaturatedSoundRequest> requests = new List<SaturatedSoundRequest>();
}
