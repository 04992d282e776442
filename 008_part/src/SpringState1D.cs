/*
 * Pairs a serialized 1D target with unserialized current and previous states.
 */
using System;
using UnityEngine;

[Serializable]
public struct SpringState1D {
    public float targetPos;

    [NonSerialized]
    public BodyState1 state;
    [NonSerialized]
    public BodyState1 prevState;
}
