/*
 * Plain position-and-velocity pairs, in 2D and 1D, that the simulation integrates and returns by
 * value; velocity defaults to zero when omitted.
 */
using System;
using UnityEngine;

[Serializable]
public struct BodyState2 {
    public Vector2 position;
    public Vector2 velocity;

    public BodyState2(Vector2 pos, Vector2 vel = default) {
        position = pos;
        velocity = vel;
    }
}

[Serializable]
public struct BodyState1 {
    public float position;
    public float velocity;

    public BodyState1(float pos, float vel = 0f) {
        position = pos;
        velocity = vel;
    }
}
