/*
 * Checks the 2D physics the hinge spring builds on: AddTorqueAtPosition on a free body, then
 * HingeSpring turning a HingeJoint2D to its target angle, or leaving a body without inertia alone.
 * Gravity is switched off so only the applied torque moves anything.
 */
using UnityEngine;
using Xunit;
using static LibAssert;

public class HingeSpringTests
{
    public HingeSpringTests()
    {
        FrameLoop.Reset();
        Physics2D.gravity = Vector2.zero;
    }
    [Fact]
    public void TorqueAtPositionTurnsWithoutPushing()
    {
        var body = new GameObject().AddComponent<Rigidbody2D>();
        body.mass = 2;
        body.inertia = 3;
        body.angularDrag = 0;
        body.AddTorqueAtPosition(1.5f, new Vector2(2, 1));
        // Zero angular drag leaves one undamped 0.02 s step, so angular velocity is acceleration
        // times step, in degrees per second.
        Physics2D.Simulate(0.02f);
        // A clockwise couple of 2 * 1.5 * inertia: -3 rad/s^2 whatever the inertia.
        Assert.Equal(-3 * Mathf.Rad2Deg * 0.02f, body.angularVelocity, 1e-3f);
        // The torque acts as a couple, so the body gains no linear velocity.
        Near(Vector2.zero, body.velocity);
    }
    static HingeSpring Hinged(bool withCollider)
    {
        var go = new GameObject();
        go.AddComponent<Rigidbody2D>().mass = 8; // with the collider: inertia 8 * 0.5^2 / 2 = 1
        if (withCollider) go.AddComponent<CircleCollider2D>();
        go.AddComponent<HingeJoint2D>();
        var spring = go.AddComponent<HingeSpring>();
        spring.targetAngle = 30;
        return spring;
    }
    [Fact]
    public void HingeSpringTurnsTheJointToItsTargetAngle()
    {
        var spring = Hinged(true);
        var body = spring.GetComponent<Rigidbody2D>();
        FrameLoop.Frames(6); // 5 fixed steps
        // After five steps it is on its way, neither still at rest nor past the target.
        Assert.InRange(spring.currAngle, 5, 25);
        FrameLoop.Frames(120);
        Assert.Equal(30, spring.currAngle, 0.1f);
        // Without a connected body the joint angle is the world's turn relative to the body.
        Assert.Equal(-30, body.rotation, 0.1f);
        Assert.InRange(body.angularVelocity, -0.1f, 0.1f);
    }
    [Fact]
    public void HingeSpringLeavesABodyWithoutInertiaAlone()
    {
        // Without a collider the body has no inertia, so after ten frames it has neither turned
        // nor moved.
        var body = Hinged(false).GetComponent<Rigidbody2D>();
        FrameLoop.Frames(10);
        Assert.Equal(0, body.rotation);
        Near(Vector2.zero, body.position);
    }
}
