/*
 * Serializable wave entry: time, source position and angle, target, index and total count.
 */
using System;
using UnityEngine;

[Serializable]
public struct WaveData
{
    public float time;
    public Vector2 sourcePosition;
    public GameObject targetObject;
    public int totalCountInWave;
    public int idInWave;
    public float sourceAngle;
}
