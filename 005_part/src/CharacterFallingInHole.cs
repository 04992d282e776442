/*
 * Spins a falling character's Rigidbody2D each update and sets its gravity and drag from the
 * player's input direction. ReactiveSys picks a random spin sign and a random base-speed factor
 * when the component is enabled. PhysicsSys combines those with the body's current speed and the
 * decaying inputSpeed to get an angular velocity. The mode decides which input direction changes
 * the fall. In Release, holding Down drops drag to zero. In Slowdown, pressing Up lowers gravity
 * and raises drag.
 */
using System;
using UnityEngine;

public class CharacterFallingInHole : AutoSystemData<CharacterFallingInHole>
{
    /// <summary>
    /// Its magnitude adds to the spin. PhysicsSys pulls it toward zero at 10 units per second, so a
    /// burst of input fades out on its own.
    /// </summary>
    internal Vector2 inputSpeed;

    public FloatRange speedRange = new FloatRange(5, 10);

    public float rotationSpeed = 90;
    public float rotationSpeedFromPhysicsSpeed = 180;

    public Mode mode = Mode.Slowdown;

    private float rotationDir;
    private float rotationSpeedNormalized;

    internal float inputRotationMultiplier = 25f;

    public enum Mode
    {
        Release,
        Slowdown
    }

    public class ReactiveSys : ReactiveEnableSystem<CharacterFallingInHole>
    {
        protected override void OnEnable(CharacterFallingInHole obj)
        {
            // Picks the spin sign once per enable, so a character keeps turning the same way for
            // the whole fall.
            obj.rotationDir = UnityEngine.Random.value > 0.5f ? 1 : -1;
            obj.rotationSpeedNormalized = UnityEngine.Random.value;
        }
    }

    public class PhysicsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<CharacterFallingInHole, Rigidbody2D, CharacterFallingInHoleInputSwitch>((obj, rb, input) =>
            {
                float normSpeed = FloatRangeUtils.GetNormalizedInRange(obj.speedRange, rb.velocity.magnitude);
                // Example: rotationSpeed 90 × factor 0.5 = 45, plus 180 × normSpeed 0.5 = 90, plus
                // inputSpeed magnitude 0.2 × 25 = 5, gives 140 degrees per second.
                float rotSpeed = obj.rotationSpeed * obj.rotationSpeedNormalized +
                                 obj.rotationSpeedFromPhysicsSpeed * normSpeed + obj.inputSpeed.magnitude * obj.inputRotationMultiplier;
                // Decays after rotSpeed is computed, so this frame's spin still uses the undecayed
                // input.
                obj.inputSpeed = Vector2.MoveTowards(obj.inputSpeed, Vector2.zero, Time.deltaTime * 10);
                rb.angularVelocity = obj.rotationDir * rotSpeed;

                switch (obj.mode)
                {
                    case CharacterFallingInHole.Mode.Release:
                        bool holdInput = input.inputDir == CharacterFallingInHoleInputDir.Down;
                        rb.gravityScale = 4;
                        rb.drag = holdInput ? 0 : 12;
                        break;
                    case CharacterFallingInHole.Mode.Slowdown:
                        bool fastInput = input.inputDir == CharacterFallingInHoleInputDir.Up;
                        rb.gravityScale = fastInput ? 1 : 2;
                        rb.drag = fastInput ? 6 : 1;
                        break;
                    default:
                        // Only reached for a Mode value outside the two declared members.
                        throw new ArgumentOutOfRangeException();
                }
            });
        }
    }
}
