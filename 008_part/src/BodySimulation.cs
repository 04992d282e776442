using UnityEngine;

/// <summary>
/// 
/// Provides methods to simulate the motion of bodies with constant acceleration.
/// Compared to Unity's 2D physics, this is a more limited and parallelizable way to simulate physics behavior.
/// 
/// </summary>
public static class BodySimulation {
    /// <summary>
    /// Semi-implicit Euler: velocity updates first and the new velocity moves the position, which
    /// keeps springs steadier than using the old velocity.
    /// </summary>
    public static BodyState2 Integrate(BodyState2 state, Vector2 acceleration, float drag, float dt) {
        state.velocity += acceleration * dt;
        // Exponential drag stays between 0 and 1 for nonnegative drag and dt; drag 0 leaves
        // velocity unchanged.
        state.velocity *= Mathf.Exp(-dt * drag);
        state.position += state.velocity * dt;

        return state;
    }

    public static BodyState1 Integrate(BodyState1 state, float acceleration, float drag, float dt) {
        state.velocity += acceleration * dt;
        state.velocity *= Mathf.Exp(-dt * drag);
        state.position += state.velocity * dt;

        return state;
    }
}
