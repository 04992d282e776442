/*
 * Pairs a serialized 2D target with unserialized current and previous states, plus shortcuts into
 * the current state.
 */
using System;
using UnityEngine;

[Serializable]
public struct SpringState2D {
    public Vector2 targetPos;

    public Vector2 position { get => state.position; set => state.position = value; }

    public Vector2 velocity { get => state.velocity; }

    [NonSerialized]
    public BodyState2 state;
    [NonSerialized]
    public BodyState2 prevState;
}
