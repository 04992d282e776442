/*
 * Moves springs toward a target. Step saves the old state, computes a damped spring acceleration
 * and integrates one drag-free step. Interpolate then blends the last two positions by a factor
 * that Lerp clamps to 0..1. ResetAtPosition zeroes velocity and copies the state into prevState,
 * so no blend spans the jump.
 */
using UnityEngine;

/// <summary>
/// 
/// Provides utility methods for spring calculations, including linear and angular springs.
/// 
/// </summary>
public static class SpringUtils {
    public static Vector2 GetAcceleration2(
        SpringSettings springSettings,
        BodyState2 state,
        Vector2 targetPosition,
        float mass = 1f
    ) {
        // The damping coefficient is the ratio times the critical value 2·sqrt(m·k); for example,
        // k=4, m=1 and ratio 1 give 4.
        var damping = springSettings.dampingRatio * (2f * Mathf.Sqrt(mass * springSettings.spring));

        // The result is not divided by mass, so it equals acceleration only for mass 1, which is
        // the default Step relies on.
        return (-(state.position - targetPosition) * springSettings.spring) - damping * state.velocity;
    }

    public static float GetAcceleration1(
        SpringSettings springSettings,
        BodyState1 state,
        float targetPosition,
        float mass = 1f
    ) {
        var damping = springSettings.dampingRatio * (2f * Mathf.Sqrt(mass * springSettings.spring));

        return (-(state.position - targetPosition) * springSettings.spring) - damping * state.velocity;
    }

    /// <summary>
    /// Shifts target by whole turns so it lies within 180 degrees of currAngle; for example,
    /// currAngle 350 and target 10 give 370.
    /// </summary>
    public static float FixTargetAngle(float currAngle, float target) {
        return currAngle + Mathf.DeltaAngle(currAngle, target);
    }

    public static float Interpolate(SpringState1D springState1D, float lerp) {
        return Mathf.Lerp(springState1D.prevState.position, springState1D.state.position, lerp);
    }

    public static void Step(ref SpringState1D springState1D, SpringSettings settings, float dt) {
        // The copy must come before integration so that prevState holds the pre-step values
        // Interpolate blends from.
        springState1D.prevState = springState1D.state;
        springState1D.state = BodySimulation.Integrate(
            springState1D.state,
            GetAcceleration1(settings, springState1D.state, springState1D.targetPos),
            0f,
            dt
        );
    }

    public static void Step(ref SpringState2D springState2D, SpringSettings settings, float dt) {
        springState2D.prevState = springState2D.state;
        springState2D.state = BodySimulation.Integrate(
            springState2D.state,
            GetAcceleration2(settings, springState2D.state, springState2D.targetPos),
            0f,
            dt
        );
    }

    public static void ResetAtPosition(ref SpringState2D spring, Vector2 resetPos) {
        spring.state.position = resetPos;
        spring.state.velocity = Vector2.zero;
        spring.prevState = spring.state;
    }

    public static void ResetAtPosition(this ref SpringState1D spring, float resetPos) {
        spring.state.position = resetPos;
        spring.state.velocity = 0f;
        spring.prevState = spring.state;
    }
}
