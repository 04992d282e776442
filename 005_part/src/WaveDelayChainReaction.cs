/*
 * Speed divisor for the chain-reaction delays that WaveUtils computes from positions.
 */
using UnityEngine;

public class WaveDelayChainReaction : AutoSystemData<WaveDelayChainReaction> {
    public float speed = 10f;
}
