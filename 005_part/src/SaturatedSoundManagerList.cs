/*
 * Holds references to two SaturatedSoundPlayer instances, one for steps and one for claps.
 */
using Unity.Mathematics;
using UnityEngine;

public class SaturatedSoundManagerList : AutoSystemData<SaturatedSoundManagerList> 
{
    public SaturatedSoundPlayer stepPlayer;
    public SaturatedSoundPlayer clapPlayer;
}
