/*
 * Sound request data: owner object, volume multiplier and a squared distance value.
 */
using UnityEngine;

public struct SaturatedSoundRequest
{
    public float volumeMultiplier;
    public GameObject owner;
    public float sqrDist;
}
