/*
 * Integrates 2D motion each frame: acceleration is added to velocity, velocity moves the
 * transform, and acceleration is cleared, so forces must be applied again every frame.
 */
using UnityEngine;

public class IntergrateInLateUpdate : AutoSystemData<IntergrateInLateUpdate> {
    public class Sys : UpdateSystem {
        private static float dt;

        public override void OnUpdate() {
            dt = Time.deltaTime;

            ForEach((IntergrateInLateUpdate obj, Acceleration2D acceleration, Velocity2D velocity) => {
                velocity.velocity += acceleration.acceleration * dt;
                obj.gameObject.transform.position += (Vector3) velocity.velocity * dt;
                acceleration.acceleration = Vector2.zero;
            });

            // Exponential decay runs after the move, so it affects the next frame; damping 2 over
            // dt 0.016 scales velocity by exp(-0.032) ≈ 0.969.
            ForEach((IntergrateInLateUpdate obj, Velocity2D velocity, Damping damping) => {
                velocity.velocity *= Mathf.Exp(-damping.damping * dt);
            });
        }
    }
}
