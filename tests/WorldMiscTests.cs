/*
 * Checks world components one behaviour per test. Each test builds objects with the World, Pipes,
 * CharacterHarness or ShellPlay helpers, steps the frame loop, and asserts on the resulting
 * transforms, rectangles, velocities, counts, action states and playing sounds. Each test starts
 * with its helper's Start, and objects are often built inactive and only activated after their
 * fields are set. CameraView gives the main camera's world rectangle for tests that size or place
 * things against the screen. BoundsScene and Shape build scenes shared by several tests, while
 * Playing and PlayingOwners find the live sound instances that sound tests assert on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldMiscTests
{
    /// <summary>
    /// Maps viewport corners (0, 0) and (1, 1) to world space to get the visible rectangle. The
    /// assert requires a landscape view taller than one unit, which the FitOnScreen and wrapping
    /// tests depend on.
    /// </summary>
    static Rect CameraView()
    {
        var cam = Camera.main;
        Vector2 min = cam.ViewportToWorldPoint(Vector3.zero), max = cam.ViewportToWorldPoint(Vector3.one);
        Assert.True(max.x - min.x > max.y - min.y && max.y - min.y > 1);
        return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
    }

    /// <summary>
    /// Compares edge by edge to three decimals, because Rect equality is exact and computed edges
    /// carry float error.
    /// </summary>
    static void AssertRect(Rect expected, Rect actual)
    {
        Assert.Equal(expected.xMin, actual.xMin, 3);
        Assert.Equal(expected.yMin, actual.yMin, 3);
        Assert.Equal(expected.xMax, actual.xMax, 3);
        Assert.Equal(expected.yMax, actual.yMax, 3);
    }

    // Each source fills the world rectangle as frames play.
    [Theory]
    [InlineData("Screen")]
    [InlineData("NormalizedPaddedOffsetScreen")]
    [InlineData("Colliders")]
    [InlineData("Children")]
    [InlineData("Local")]
    [InlineData("Renderer")]
    [InlineData("RectTransform")]
    public void WorldRectanglesFollowTheirSource(string source)
    {
        World.Start();
        var go = World.Add("Rectangle");
        // Kept inactive until its source component is added, so the rectangle is first computed
        // with the source in place.
        go.SetActive(false);
        // The RectTransform goes on before any other component, replacing the plain Transform, and
        // gives a 4 × 2 size.
        if (source == "RectTransform") go.AddComponent<RectTransform>().sizeDelta = new Vector2(4, 2);
        go.AddComponent<WorldRectangle>();
        // Every case puts the object at (10, 20); the expected rectangles below are built around
        // that point.
        go.transform.position = new Vector3(10, 20, 0);
        var view = CameraView();
        Rect expected = default;
        switch (source)
        {
            case "Screen":
                go.AddComponent<WorldRectangleFromScreen>();
                expected = view;
                break;
            case "NormalizedPaddedOffsetScreen":
                // Normalized 0..0.5 by 0..0.25 takes the left half and the bottom quarter of the
                // view.
                go.AddComponent<NormalizedRectangle>().normalizedRectangle = Rect.MinMaxRect(0, 0, 0.5f, 0.25f);
                go.AddComponent<PaddingComponent>().padding = new Padding { left = 1, right = 2, top = 3, bottom = 4 };
                go.AddComponent<RectangleOffset>().offset = new Vector2(5, 6);
                go.AddComponent<WorldRectangleFromScreen>();
                // Padding widens the area by 1 on the left, 2 on the right, 4 at the bottom and 3
                // at the top, and the offset then moves it by (5, 6).
                expected = Rect.MinMaxRect(view.xMin - 1 + 5, view.yMin - 4 + 6, view.center.x + 2 + 5, view.yMin + view.height / 4 + 3 + 6);
                break;
            case "Colliders":
                var box = World.Add("Box", go.transform).AddComponent<BoxCollider2D>();
                box.size = new Vector2(2, 4);
                var fromColliders = go.AddComponent<WorldRectangleFromColliders>();
                fromColliders.colliders = new System.Collections.Generic.List<Collider2D> { box };
                fromColliders.padding = new Vector2(1, 1);
                // A 2 × 4 box centred on (10, 20) spans 9..11 by 18..22, and padding of 1 on each
                // side gives 8..12 by 17..23.
                expected = Rect.MinMaxRect(8, 17, 12, 23);
                break;
            case "Children":
                World.Add("A", go.transform).transform.localPosition = new Vector3(-3, 1, 0);
                World.Add("B", go.transform).transform.localPosition = new Vector3(2, 5, 0);
                go.AddComponent<WorldRectangleFromChildren>();
                // Children at world (7, 21) and (12, 25) bound the rectangle exactly, with no
                // padding.
                expected = Rect.MinMaxRect(7, 21, 12, 25);
                break;
            case "Renderer":
                go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
                go.AddComponent<WorldRectangleFromRendererBounds>();
                // A 200 × 100 pixel sprite at 100 pixels per unit, Sprite.Create's default, is 2 ×
                // 1 units centred on (10, 20).
                expected = Rect.MinMaxRect(9, 19.5f, 11, 20.5f);
                break;
            case "RectTransform":
                go.AddComponent<WorldRectangleFromTransform>();
                // A sizeDelta of 4 × 2 centred on the position gives 8..12 by 19..21.
                expected = Rect.MinMaxRect(8, 19, 12, 21);
                break;
            case "Local":
                go.transform.localScale = new Vector3(2, 2, 1);
                go.AddComponent<LocalRectangle>().rect = new Rect(-1, -1, 2, 2);
                // The local rect -1..1 scaled by 2 becomes -2..2 around (10, 20).
                expected = Rect.MinMaxRect(8, 18, 12, 22);
                break;
        }
        go.SetActive(true);
        FrameLoop.Frames(2);
        AssertRect(expected, go.GetComponent<WorldRectangle>().rect);
        go.transform.position += new Vector3(1, 0, 0);
        FrameLoop.Frames(1);
        // Screen-based rectangles stay on the camera view when the object moves, while the others
        // shift with the one-unit move.
        if (!source.EndsWith("Screen")) expected.x += 1;
        AssertRect(expected, go.GetComponent<WorldRectangle>().rect);
    }

    [Theory]
    [InlineData(-8, 0)]
    [InlineData(-2, 3)]
    public void ParticlesAreEmittedOverTheRectangleAboveTheGround(float groundY, float lift)
    {
        // The 0..10 by -5..5 rectangle gives a 10 × 10 emitter shape centred at x 5. The test
        // expects no lift with the ground at -8, below the rectangle, and a lift of 3 with the
        // ground at -2, inside it.
        World.Start();
        var area = World.Add("Area", null, typeof(WorldRectangle));
        area.GetComponent<WorldRectangle>().rect = Rect.MinMaxRect(0, -5, 10, 5);
        var ground = World.Add("Ground");
        ground.transform.position = new Vector3(0, groundY, 0);
        var particles = World.Add("Particles", null, typeof(ParticleSystem));
        var bounds = particles.AddComponent<ParticleBoundsFromWorldRect>();
        bounds.rectObject = area;
        bounds.groundObject = ground;
        FrameLoop.Frames(1);
        var shape = particles.GetComponent<ParticleSystem>().shape;
        Assert.Equal(new Vector3(10, 10, 0), shape.scale);
        Assert.Equal(new Vector3(5, lift, 0), shape.position);
    }

    [Fact]
    public void AnObjectIsPlacedAtItsNormalizedPointInARectangle()
    {
        // Normalized (1, 0.5) is the middle of the screen rectangle's right edge.
        World.Start();
        var screen = World.ScreenRectangle();
        var placed = World.Add("Placed");
        var set = placed.AddComponent<SetPositionInRectangle>();
        set.rectangleObject = screen.gameObject;
        set.normalizedPosition = new Vector2(1, 0.5f);
        FrameLoop.Frames(2);
        var view = CameraView();
        Assert.Equal(view.xMax, placed.transform.position.x, 3);
        Assert.Equal(view.center.y, placed.transform.position.y, 3);
    }

    [Theory]
    [InlineData(FitOnScreen.Mode.Fill, true, false)]
    [InlineData(FitOnScreen.Mode.Fit, false, true)]
    [InlineData(FitOnScreen.Mode.Stretch, true, true)]
    public void FitOnScreenScalesItsSizeToTheViewOnce(FitOnScreen.Mode mode, bool widthFromViewWidth, bool heightFromViewHeight)
    {
        // Starting from a 10 × 10 size in a landscape view, Fill gives both sides the view width
        // and Fit gives both the view height. Stretch takes each side from its own axis.
        World.Start();
        var go = World.Add("Fit");
        var rt = go.AddComponent<RectTransform>();
        go.AddComponent<Size>().size = new Vector2(10, 10);
        go.AddComponent<FitOnScreen>().mode = mode;
        FrameLoop.Frames(2);
        var view = CameraView().size;
        Assert.Equal(widthFromViewWidth ? view.x : view.y, rt.sizeDelta.x, 3);
        Assert.Equal(heightFromViewHeight ? view.y : view.x, rt.sizeDelta.y, 3);
        // The fit happens only once, so a size set afterwards is expected to survive another
        // frame.
        rt.sizeDelta = Vector2.one;
        FrameLoop.Frames(1);
        Assert.Equal(Vector2.one, rt.sizeDelta);
    }

    /// <summary>A group of 1x1 objects whose bounds are the screen, and an object acting on those that leave it.</summary>
    static (GameObject inside, GameObject outside, GameObject action) BoundsScene(Rect view)
    {
        // Each member's BoundsState compares its own 1 × 1 rectangle with the screen rectangle.
        var screen = World.ScreenRectangle();
        var group = World.Add("Group");
        GameObject Member(Vector2 position)
        {
            var member = World.Add("Member", group.transform, typeof(WorldRectangle));
            member.AddComponent<LocalRectangle>().rect = new Rect(-0.5f, -0.5f, 1, 1);
            member.transform.position = position;
            member.AddComponent<BoundsState>().containerBounds = screen;
            return member;
        }
        var inside = Member(view.center);
        // Three units past the right edge, this member's rectangle spans xMax + 2.5 to xMax + 3.5
        // and lies wholly outside.
        var outside = Member(new Vector2(view.xMax + 3, view.center.y));
        var action = World.Add("Action");
        // The action starts inactive; tests add their action components and switch it on after a
        // frame.
        action.SetActive(false);
        var target = action.AddComponent<BoundsActionTarget>();
        target.targetObject = group;
        // The group object is the target and isGroup is set, so the members under it are what the
        // action is expected to consider.
        target.isGroup = true;
        action.AddComponent<BoundsActionResults>();
        return (inside, outside, action);
    }

    // An object wholly outside its bounds is destroyed, wrapped by the bounds' width or reset.
    [Theory]
    [InlineData("Destroy", false)]
    [InlineData("Wrap", false)]
    [InlineData("Reset", false)]
    [InlineData("Destroy", true)]
    public void ObjectsLeavingTheScreenAreActedOn(string action, bool filteredToTheOtherSide)
    {
        // Wrap moves the outside member left by the view width plus its own width of 1, taking it
        // from xMax + 3 to xMin + 2. Reset puts it at the actor's position (3, 4), and Destroy
        // removes it.
        World.Start();
        var view = CameraView();
        var (inside, outside, actor) = BoundsScene(view);
        switch (action)
        {
            case "Destroy": actor.AddComponent<DestroyAtExternalBounds>(); break;
            case "Wrap": actor.AddComponent<WrapAtExternalBounds>(); break;
            case "Reset":
                actor.transform.position = new Vector3(3, 4, 0);
                actor.AddComponent<ResetToPositionAtBounds>();
                break;
        }
        // The filter keeps only objects out past the left edge, and the outside member is off the
        // right edge, so nothing is expected in the results.
        if (filteredToTheOtherSide) actor.AddComponent<BoundsActionFilter>().outXMin = true;
        var start = outside.transform.position;
        // One frame runs before the action is switched on, so the members' bounds states exist
        // when it starts.
        FrameLoop.Frames(1);
        actor.SetActive(true);
        FrameLoop.Frames(1);
        // After the frame the action ran, its results hold the outside member, or nothing when
        // filtered.
        Assert.Equal(filteredToTheOtherSide ? new GameObject[0] : new[] { outside }, actor.GetComponent<BoundsActionResults>().results);
        // A further frame lets the action take effect; a destroyed object only reads as false once
        // its frame has ended.
        FrameLoop.Frames(1);

        // The inside member must survive unmoved whichever action runs.
        Assert.True(inside && inside.transform.position == (Vector3)view.center);
        var expected = action == "Wrap" ? start - new Vector3(view.width + 1, 0, 0) : action == "Reset" ? new Vector3(3, 4, 0) : start;
        // The Unity null check on outside is true only once it has been destroyed, which only the
        // unfiltered Destroy case should do.
        Assert.Equal(action == "Destroy" && !filteredToTheOtherSide, !outside);
        if (outside) Assert.Equal(expected, outside.transform.position);
    }

    [Fact]
    public void WrappedObjectsAreCountedAndThoseBeyondTheGroupsCountDestroyed()
    {
        // Both out-of-view members wrap, and their count of 2 is added to the actor's IntValue.
        // KeepGroupCount allows 2 members and the group holds 3, so one wrapped member is expected
        // to be destroyed, leaving two children.
        World.Start();
        var view = CameraView();
        var (inside, outside, actor) = BoundsScene(view);
        outside.AddComponent<DestroyState>();
        // A copy of the outside member, DestroyState included, under the same group and one unit
        // higher.
        var second = Object.Instantiate(outside, inside.transform.parent);
        second.transform.position += new Vector3(0, 1, 0);
        actor.AddComponent<WrapAtExternalBounds>();
        actor.AddComponent<IntValue>();
        actor.AddComponent<BoundsActionResultCountAddToInt>();
        var keep = World.Add("Keep").AddComponent<KeepGroupCount>();
        keep.groupObject = inside.transform.parent.gameObject;
        keep.targetCount = 2;
        actor.AddComponent<KeepGroupCountDestroyWrappedExceedingMaxCount>().keepGroupCountObject = keep.gameObject;
        FrameLoop.Frames(1);
        actor.SetActive(true);
        FrameLoop.Frames(2);

        Assert.Equal(2, actor.GetComponent<IntValue>().value);
        Assert.Equal(2, inside.transform.parent.childCount);
        // Either wrapped member may be the one destroyed, so whichever survives is the one
        // checked.
        var kept = outside ? outside : second;
        // The survivor wrapped from xMax + 3 by the view width plus 1, to xMin + 2.
        Assert.Equal(view.xMax + 3 - view.width - 1, kept.transform.position.x, 3);
        FrameLoop.Frames(2);
        // Two more frames leave the count at 2: the wrapped members are on screen now and are not
        // counted again.
        Assert.Equal(2, actor.GetComponent<IntValue>().value);
    }

    // Characters walking past the end of their group's range are wrapped back, destroyed or moved to another group.
    [Theory]
    [InlineData("Wrap")]
    [InlineData("Destroy")]
    [InlineData("ChangeGroup")]
    public void CharactersPastTheRangeEndAreActedOn(string action)
    {
        // The direction is +x with the range -5..5, so the walker at 7 is past the end and the
        // stayer at 0 is within it. Wrap is expected to move the walker back by the range length
        // of 10, to about -3; Destroy removes it, and ChangeGroup moves it into the other group.
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var other = CharacterHarness.Group();
        var walker = CharacterHarness.Spawn(group, new Vector2(7, 0));
        var stayer = CharacterHarness.Spawn(group, new Vector2(0, 0));
        var direction = World.Add("Direction", null, typeof(Direction2D), typeof(FloatRangeComponent));
        direction.GetComponent<Direction2D>().direction = Vector2.right;
        direction.GetComponent<FloatRangeComponent>().range = new FloatRange(-5, 5);
        CharacterHarness.SceneObject<DirectionalCharacterGroupEndReached>(end =>
        {
            end.directionObject = direction;
            end.groupObject = group.gameObject;
            if (action == "Wrap") end.gameObject.AddComponent<DirectionalCharacterGroupEndReachedWrap>();
            if (action == "Destroy") end.gameObject.AddComponent<DirectionalCharacterGroupEndReachedDestroy>();
            if (action == "ChangeGroup") end.gameObject.AddComponent<DirectionalCharacterGroupEndReachedChangeGroup>().targetGroupObject = other.gameObject;
        });
        FrameLoop.Frames(3);

        // Ordering by whether each member is the walker puts it last, so the group is expected to
        // hold the stayer, plus the walker only after a wrap.
        Assert.Equal(new[] { stayer }.Concat(action == "Wrap" ? new[] { walker } : new Character[0]), group.groupObjects.OrderBy(c => c == walker));
        // A destroyed walker and a deactivated one both count as gone.
        Assert.Equal(action == "Destroy", !walker || !walker.gameObject.activeInHierarchy);
        if (action == "Wrap") Assert.Equal(-3, walker.physicsPosition.x, 1);
        if (action == "ChangeGroup") Assert.Equal(new[] { walker }, other.groupObjects);
        Assert.Equal(Vector2.zero, stayer.physicsPosition);
    }

    [Fact]
    public void ObjectsOutOfBoundsForLongerThanTheTimeAreDestroyed()
    {
        // Both members track how long they have been out of bounds. After 0.25 s the outside one
        // has been out more than 0.2 s but under the 0.3 s limit, and by 0.5 s it is destroyed.
        // The inside one's time is expected to stay at 0.
        World.Start();
        var (inside, outside, actor) = BoundsScene(CameraView());
        foreach (var member in new[] { inside, outside })
        {
            member.AddComponent<BoundsStateForAction>();
            member.AddComponent<OutOfBoundsTime>();
        }
        actor.AddComponent<BoundsAction_WriteState>();
        actor.AddComponent<DestroyOutOfBoundsAfterTime>().targetGroup = inside.transform.parent.gameObject;
        actor.GetComponent<DestroyOutOfBoundsAfterTime>().time = 0.3f;
        actor.SetActive(true);
        FrameLoop.Seconds(0.25f);
        Assert.True(outside && outside.GetComponent<OutOfBoundsTime>().outOfBoundsTime > 0.2f);
        FrameLoop.Seconds(0.25f);
        Assert.False(outside);
        Assert.Equal(0, inside.GetComponent<OutOfBoundsTime>().outOfBoundsTime);
    }

    // Each way of following moves its object to the target, a spring over time, a jump at once.
    [Theory]
    [InlineData("Spring2D", false)]
    [InlineData("SpringToTargetPosition", false)]
    [InlineData("FollowWithSpring", false)]
    [InlineData("FollowWithJump", true)]
    [InlineData("Follow", true)]
    public void FollowersReachTheirTarget(string kind, bool atOnce)
    {
        // Every kind is expected to end at (4, 3). The spring kinds are still on their way after
        // two frames but have left the origin, while FollowWithJump and Follow are already there.
        World.Start();
        var target = World.Add("Target");
        target.transform.position = new Vector3(4, 3, 0);
        var follower = World.Add("Follower");
        follower.SetActive(false);
        // Spring 50 with a damping ratio of 1 is critically damped, so it settles without
        // overshooting.
        var settings = new SpringSettings { spring = 50, dampingRatio = 1 };
        switch (kind)
        {
            case "Spring2D":
                follower.AddComponent<SpringSettingsComponent>().springSettings = settings;
                follower.AddComponent<SpringState2DComponent>();
                follower.AddComponent<SpringStateSimulate>();
                follower.AddComponent<Spring2DTarget>().targetObject = target;
                follower.AddComponent<InterpolateSpring2DPos>();
                break;
            case "SpringToTargetPosition":
                var spring = follower.AddComponent<SpringToTargetPosition>();
                spring.targetPosition = target.transform.position;
                spring.springSettings = settings;
                break;
            case "FollowWithSpring":
            case "FollowWithJump":
                follower.AddComponent<FollowTarget>();
                follower.AddComponent<FollowTargetObject>().target = target;
                follower.AddComponent<FollowTargetOffset>().offset = new Vector2(-4, -3);
                // The offset (-4, -3) plus the target moved to (8, 6) puts the followed point at
                // (4, 3) as well.
                target.transform.position += new Vector3(4, 3, 0);
                if (kind == "FollowWithJump") follower.AddComponent<FollowWithJump>();
                else
                {
                    follower.AddComponent<SpringSettingsComponent>().springSettings = settings;
                    follower.AddComponent<Velocity2D>();
                    follower.AddComponent<Acceleration2D>();
                    follower.AddComponent<FollowWithSpring>();
                    follower.AddComponent<IntergrateInLateUpdate>();
                }
                break;
            case "Follow":
                var follow = follower.AddComponent<Follow>();
                follow.target = World.Add("Below", target.transform);
                follow.target.transform.localPosition = new Vector3(0, -1, 0);
                // The followed child sits one unit below the target and the offset adds one unit
                // back, so the follower aims at (4, 3).
                follow.offset = new Vector3(0, 1, 0);
                break;
        }
        follower.SetActive(true);
        FrameLoop.Frames(2);
        var early = follower.transform.position;
        Assert.Equal(atOnce, Vector3.Distance(early, new Vector3(4, 3, 0)) < 0.01f);
        Assert.True(early.magnitude > 0.01f);
        FrameLoop.Seconds(2);
        // The position is given as the failure message, to show where a follower stopped.
        Assert.True(Vector3.Distance(follower.transform.position, new Vector3(4, 3, 0)) < 0.05f, follower.transform.position.ToString());
    }

    [Fact]
    public void AFollowerWithoutATargetStopsFollowing()
    {
        // With no target object set, the test expects doFollow to be false after one frame.
        World.Start();
        var followTarget = World.Add("Follower").AddComponent<FollowTarget>();
        followTarget.gameObject.AddComponent<FollowTargetObject>();
        FrameLoop.Frame();
        Assert.False(followTarget.doFollow);
    }

    // An object moves along its own axis by its 1D velocity; positions follow the children they read.
    [Fact]
    public void PositionHelpersFollowTheirSources()
    {
        // A velocity of 2 for one second is expected to give a 1D position of about 2. With the
        // parent turned 90 degrees, the direction read from the transform is (0, 1), and the
        // position is expected to appear as the mover's local y.
        World.Start();
        var parent = World.Add("Parent");
        parent.transform.rotation = Quaternion.Euler(0, 0, 90);
        var mover = World.Add("Mover", parent.transform, typeof(Position1D), typeof(Direction2D));
        mover.SetActive(false);
        mover.AddComponent<Velocity1D>().velocity = 2;
        mover.AddComponent<IntegrateVelocity1DUpdate>();
        mover.AddComponent<Direction2DFromTransform>();
        mover.AddComponent<TransformPos1dOnDirToPos2d>();
        mover.SetActive(true);
        var group = World.Add("Group", null, typeof(Position2D));
        foreach (var x in new[] { 1f, 2f, 6f }) World.Add("Child", group.transform).transform.position = new Vector3(x, x, 0);
        // A followId of -1 is expected to select the last child, the one at (6, 6).
        group.AddComponent<Position2DFromNthChild>().followId = -1;
        var center = World.Add("Center", null, typeof(Position2D), typeof(Position2DFromChildrenCenterOfMass));
        // The centre of children at (0, 4) and (2, 0) is (1, 2).
        World.Add("A", center.transform).transform.position = new Vector3(0, 4, 0);
        World.Add("B", center.transform).transform.position = new Vector3(2, 0, 0);
        var turned = World.Add("Turned").AddComponent<Rotation2D>();
        turned.rotation = 45;

        FrameLoop.Seconds(1);
        Assert.Equal(2, mover.GetComponent<Position1D>().position, 1);
        Assert.True(Vector2.Distance(new Vector2(0, 1), mover.GetComponent<Direction2D>().direction) < 1e-4f);
        Assert.Equal(mover.GetComponent<Position1D>().position, mover.transform.localPosition.y, 4);
        Assert.Equal(new Vector2(1, 2), center.GetComponent<Position2D>().position);
        Assert.Equal(new Vector2(6, 6), group.GetComponent<Position2D>().position);
        Assert.Equal(45, turned.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void ASpringComponentSettlesOnItsTarget()
    {
        // After three frames the spring has moved but is still short of its target of 2; three
        // seconds later it has settled there to two decimals.
        World.Start();
        var spring = World.Add("Spring").AddComponent<Spring1DComponent>();
        spring.springState.targetPos = 2;
        FrameLoop.Frames(3);
        Assert.InRange(spring.springState.state.position, 0.01f, 1.9f);
        FrameLoop.Seconds(3);
        Assert.Equal(2, spring.springState.state.position, 2);
    }

    [Fact]
    public void BodiesTouchingAnEffectorAreItsGroupAndFeelItsForce()
    {
        // Only the body within the trigger's radius of 2 joins the effector's group and is pushed
        // along +x. The body 10 units away stays out and keeps a velocity of zero.
        World.Start();
        var effector = World.Add("Effector", null, typeof(Rigidbody2DGroup), typeof(Effector2D), typeof(ForceBuffer), typeof(ForceBuffer_Integrate));
        var trigger = effector.AddComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.usedByEffector = true;
        trigger.radius = 2;
        effector.AddComponent<ForceBufferForce_Direction>();
        Rigidbody2D Body(Vector2 position)
        {
            var body = World.Body(position);
            body.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
            return body;
        }
        var near = Body(new Vector2(0, 1));
        var far = Body(new Vector2(0, 10));
        FrameLoop.Frames(3);
        Assert.Equal(new[] { near }, effector.GetComponent<Rigidbody2DGroup>().bodies);
        Assert.True(near.velocity.x > 1f);
        Assert.Equal(Vector2.zero, far.velocity);
    }

    [Fact]
    public void TheSpeedOfABodyIsClampedAndItsVelocityRead()
    {
        // Velocity (30, 40) has a magnitude of 50, which is expected to be clamped to 2 while
        // keeping its direction.
        World.Start();
        var body = World.Body(Vector2.zero);
        body.gameObject.AddComponent<Rigidbody2DClampMaxSpeed>().maxSpeed = 2;
        var moved = World.Add("Moved", null, typeof(Velocity2D), typeof(Velocity2DFromMovementSinceLastFrame));
        body.velocity = new Vector2(30, 40);
        FrameLoop.Frames(2);
        Assert.Equal(2, body.velocity.magnitude, 3);
        // Moving the transform by 1 within a single frame should read as a velocity of 1 /
        // deltaTime along x.
        moved.transform.position = new Vector3(1, 0, 0);
        FrameLoop.Frames(1);
        Assert.Equal(1 / Time.deltaTime, moved.GetComponent<Velocity2D>().velocity.x, 1);
    }

    // A gate counts each owner that entered it once, whatever its colliders.
    [Fact]
    public void AGateCountsTheOwnersPassingThroughIt()
    {
        // A 1 × 4 trigger at the origin, with overlap collectors chained into owner sets, owner
        // changes, a counter and the IntValue it writes to.
        World.Start();
        var gate = World.Add("Gate");
        gate.SetActive(false);
        var box = gate.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1, 4);
        foreach (var type in new[] { typeof(TriggerOverlapCollector), typeof(TriggerColliderOwnerCollector), typeof(TriggerColliderOwnerChangeCollector), typeof(TriggerColliderOwnerChangeCounter), typeof(IntValue) })
            gate.AddComponent(type);
        gate.SetActive(true);

        // A body with two colliders passes through; a loose collider stands for its owner and stays.
        var body = World.Body(new Vector2(-3, 0));
        body.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
        body.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        // At 10 units per second from x -3, the body is at the gate after 0.3 s and clear of it by
        // 0.8 s.
        body.velocity = new Vector2(10, 0);
        var owner = World.Add("Owner");
        var part = World.Add("Part");
        part.AddComponent<CircleCollider2D>().radius = 0.3f;
        part.AddComponent<TriggerColliderOwnerReference>().ownerObject = owner;
        // The part sits one unit up, inside the gate's height of 4, and never moves.
        part.transform.position = new Vector3(0, 1, 0);

        FrameLoop.Seconds(0.3f);
        // The body counts once despite its two colliders, and the part is reported as its owner.
        Assert.Equal(new[] { body.gameObject, owner }.OrderBy(o => o.GetInstanceID()), gate.GetComponent<TriggerColliderOwnerCollector>().objects.OrderBy(o => o.GetInstanceID()));
        FrameLoop.Seconds(0.5f);
        var counter = gate.GetComponent<TriggerColliderOwnerChangeCounter>();
        // Two entries in all, the body and the owner; one removal, when the body left; only the
        // owner is still inside.
        Assert.Equal(2, gate.GetComponent<IntValue>().value);
        Assert.Equal(1, counter.removedCount);
        Assert.Equal(new[] { owner }, gate.GetComponent<TriggerColliderOwnerCollector>().objects);
    }

    /// <summary>A circle of radius 2 at (1, 1), or the rectangle (-1, -1)..(3, 3).</summary>
    static GameObject Shape(bool circle)
    {
        // The two shapes share x 3 as their right edge.
        var shape = World.Add("Shape");
        if (circle) shape.AddComponent<CircleComponent>().circle = new Circle { center = new Vector2(1, 1), radius = 2 };
        else shape.AddComponent<WorldRectangle>().rect = Rect.MinMaxRect(-1, -1, 3, 3);
        return shape;
    }

    // An object constrained by a shape is kept inside it; a position in a shape is reported inside.
    [Theory]
    [InlineData(true, false, 10, 1, 3, 1)]
    [InlineData(false, false, 10, 5, 3, 3)]
    [InlineData(false, true, 10, 5, 10, 3)]
    public void ConstrainedObjectsStayInsideTheirShape(bool circle, bool freeMaxX, float x, float y, float expectedX, float expectedY)
    {
        // The circle of radius 2 around (1, 1) pulls (10, 1) to its edge at (3, 1), and the
        // rectangle clamps (10, 5) to its corner (3, 3). With only min x, min y and max y
        // constrained, x stays 10 while y is clamped to 3.
        World.Start();
        var shape = Shape(circle);
        var constrainer = World.Add("Constrainer");
        var target = World.Add("Target");
        constrainer.SetActive(false);
        constrainer.AddComponent<ConstrainByShape>().shapeObject = shape;
        constrainer.AddComponent<ConstrainTarget>().targetObject = target;
        if (freeMaxX)
        {
            var settings = constrainer.AddComponent<ConstrainByShapeRectSettings>();
            // Leaves constrainMaxX unset, so the right edge does not hold the target.
            settings.constrainMinX = settings.constrainMinY = settings.constrainMaxY = true;
        }
        constrainer.SetActive(true);
        target.transform.position = new Vector3(x, y, 0);
        FrameLoop.Frames(1);
        Assert.Equal(expectedX, target.transform.position.x, 3);
        Assert.Equal(expectedY, target.transform.position.y, 3);
        // Only the target moves; the constrainer itself stays at the origin.
        Assert.Equal(Vector3.zero, constrainer.transform.position);
    }

    // Characters of a constrained mass outside its shape are drawn back to its edge.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ConstrainedMassesAreDrawnBackIntoTheirShape(bool circle)
    {
        // The outside character at (8, 1) is expected to be drawn back towards the shapes' right
        // edge at x 3, ending between 2.5 and 4.5 with y kept at 1. The inside character at (1, 1)
        // is left where it is.
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var inside = CharacterHarness.Spawn(group, new Vector2(1, 1));
        var outside = CharacterHarness.Spawn(group, new Vector2(8, 1));
        var shape = Shape(circle);
        CharacterHarness.SceneObject<ConstrainedMassPhysics>(mass =>
        {
            mass.targetGroupObject = group.gameObject;
            mass.gameObject.AddComponent<ShapeObjectReference>().shapeObject = shape;
        });
        FrameLoop.Seconds(1.5f);
        Assert.InRange(outside.physicsPosition.x, 2.5f, 4.5f);
        Assert.Equal(1, outside.physicsPosition.y, 1);
        Assert.Equal(new Vector2(1, 1), inside.physicsPosition);
    }

    [Theory]
    [InlineData(true, 2, 2, true)]
    [InlineData(true, 3, 3, false)]
    [InlineData(false, 2.9f, -1, true)]
    [InlineData(false, 3, 0, false)]
    public void AShapeStateTellsWhetherAPositionIsInside(bool circle, float x, float y, bool inside)
    {
        // For the circle, (2, 2) is about 1.41 from (1, 1), inside the radius of 2, while (3, 3)
        // is about 2.83 away and outside. For the rectangle, (2.9, -1) on the bottom edge counts
        // as inside and (3, 0) on the right edge as outside, the same as Rect.Contains.
        World.Start();
        var state = World.Add("State", null, typeof(Position2D));
        state.SetActive(false);
        state.AddComponent<ShapeObjectReference>().shapeObject = Shape(circle);
        // isInside is preset to the opposite of the expected answer, so the assert can only pass
        // if the state writes it.
        state.AddComponent<GeometryShapeState>().isInside = !inside;
        state.GetComponent<Position2D>().position = new Vector2(x, y);
        state.SetActive(true);
        FrameLoop.Frames(1);
        Assert.Equal(inside, state.GetComponent<GeometryShapeState>().isInside);
    }

    // A requested wave reaches each member of the group after its delay, then the action is idle.
    [Theory]
    [InlineData("Linear", new[] { 0f, 0.5f, 1f })]
    [InlineData("FromPoint", new[] { 0.1f, 0.6f, 1.1f })]
    [InlineData("LinearInverted", new[] { 1f, 0.5f, 0f })]
    public void AWaveMakesTheGroupSingOneAfterAnother(string delay, float[] delays)
    {
        // The singers stand at x 0, 5 and 10, and the linear delay spreads them over 0..1 s, or
        // 1..0 when inverted. From the point (-2, 0) at speed 10, distances of 2, 7 and 12, less
        // the immediate distance of 1, give 0.1, 0.6 and 1.1 s.
        World.Start();
        var singers = World.Singers(new Vector2(0, 0), new Vector2(5, 0), new Vector2(10, 0));
        var wave = World.Add("Wave", null, typeof(WaveComponent), typeof(Wave_Sing));
        if (delay == "FromPoint")
        {
            wave.AddComponent<WaveDelayFromPoint>().speed = 10;
            wave.AddComponent<WaveDelayImmediateInteractionDistance>().distance = 1;
        }
        else wave.AddComponent<WaveDelayLinear>();
        if (delay == "LinearInverted") wave.AddComponent<WaveDelayInverter>();
        var action = World.Add("Action", null, typeof(ActionState));
        action.SetActive(false);
        action.AddComponent<Action_CreateWave>().waveObject = wave;
        action.AddComponent<ActionTarget>().targetObject = singers[0].transform.parent.gameObject;
        action.AddComponent<Position2D>().position = delay == "FromPoint" ? new Vector2(-2, 0) : Vector2.zero;
        action.SetActive(true);
        var state = action.GetComponent<ActionState>();
        state.state = ActionState.State.Requested;

        float start = Time.time;
        var started = new float[3];
        while (Time.time - start < 1.5f)
        {
            FrameLoop.Frame();
            for (int i = 0; i < 3; i++)
                if (started[i] == 0 && singers[i].isSinging) started[i] = Time.time - start;
        }
        for (int i = 0; i < 3; i++) Assert.InRange(started[i], delays[i], delays[i] + 0.05f);
        // Ordered by start time, only the first singer to start is expected to show a note.
        Assert.Equal(new[] { true, false, false }, singers.OrderBy(s => started[System.Array.IndexOf(singers, s)]).Select(s => s.showNote));
        // When the wave ends, the action returns to idle having started and finished once.
        Assert.Equal((ActionState.State.Idle, 1, 1), (state.state, state.startCount, state.finishCount));
    }

    /// <summary>
    /// Live instances of the definition whose audio source is actually playing.
    /// </summary>
    static SoundInstance[] Playing(SoundDefinition sound) =>
        Object.FindObjectsOfType<SoundInstance>().Where(i => i.isAlive && i.definition == sound && i.audioSource.isPlaying).ToArray();

    // A looping sound plays from the start at its volume; on a 1D body the volume follows its speed.
    [Theory]
    [InlineData(false, 0.25f)]
    [InlineData(true, 0.5f)]
    public void ALoopingSoundPlaysAtItsVolume(bool fromVelocity, float volume)
    {
        // Without the velocity sound, the instance plays at the AudioVolume of 0.25. With it, the
        // test expects 0.5, a speed of 5 being halfway through the 0..10 range, in place of that
        // 0.25.
        World.Start();
        var sound = World.Sound("Loop", true);
        var source = World.Add("Source");
        source.SetActive(false);
        source.AddComponent<LoopingSound>().sound = sound;
        source.AddComponent<AudioVolume>().volume = 0.25f;
        if (fromVelocity)
        {
            source.AddComponent<PhysicsBody1D>().velocity = -5;
            source.AddComponent<Velocity1DSound>().velocityRange = new FloatRange(0, 10);
        }
        source.SetActive(true);
        FrameLoop.Frames(2);
        var instance = Assert.Single(Playing(sound));
        Assert.Equal(volume, instance.normalizedVolume, 3);
        Assert.Same(source.transform, instance.owner);
    }

    // The flow noise of a pipe network comes from the nearest channel, louder the faster its fluid runs.
    [Theory]
    [InlineData(100000, true)]
    [InlineData(20000, false)]
    public void FlowingPipesSoundNearTheListener(float sourcePressure, bool loud)
    {
        // The listener at (15, 3) is nearest the outlet channel, which runs 10..20 along x, so the
        // sound is expected at (15, 0). A start pressure of 100000 drives the flow hard enough to
        // be heard above 0.1, and 20000 does not.
        Pipes.Start();
        var sound = World.Sound("Flow", true);
        var outlet = Pipes.Channel("Outlet", new Vector2(10, 0), new Vector2(20, 0));
        var source = Pipes.Channel("Source", Vector2.zero, new Vector2(10, 0), outlet);
        source.GetComponent<Fluid1D>().pressurePoolStart.pressure = sourcePressure;
        var listener = World.Add("Listener");
        listener.transform.position = new Vector3(15, 3, 0);
        var soundObject = World.Add("Flow Sound");
        soundObject.AddComponent<LoopingSound>().sound = sound;
        var flow = World.Add("Flow");
        flow.SetActive(false);
        flow.AddComponent<Fluid1DGroupTarget>().targetGroup = Pipes.root;
        var fluidSound = flow.AddComponent<Fluid1DSound>();
        fluidSound.referencePositionObject = listener;
        fluidSound.soundObject = soundObject;
        flow.SetActive(true);
        FrameLoop.Seconds(1);

        Assert.Equal(new Vector3(15, 0, 0), soundObject.transform.position);
        Assert.Equal(loud, Assert.Single(Playing(sound)).normalizedVolume > 0.1f);
    }

    // Each cut of a level fades in its own atmosphere and the one before fades out; a cut without one is silent.
    [Fact]
    public void EachCutFadesInItsAtmosphere()
    {
        // The third cut is given no atmosphere, so both sounds should be silent once it plays.
        var atmos = new[] { World.Sound("Wind", true), World.Sound("Sea", true), null };
        ShellPlay.Start(levels: b => ShellPlay.BuildLevel(b, 3, (scene, k) => scene.AddComponent<EnterScene_SetAtmo>().sound = atmos[k]));
        ShellPlay.PlayUntilLoaded();
        FrameLoop.Seconds(1);
        // Volume of the one playing instance, or 0 when none plays; Single fails if more than one
        // instance is playing.
        float Volume(SoundDefinition atmo) => Playing(atmo).Select(i => i.normalizedVolume).DefaultIfEmpty(0).Single();
        Assert.Equal((1f, 0f), (Volume(atmos[0]), Volume(atmos[1])));
        ShellPlay.FinishCurrentCut();
        FrameLoop.Seconds(1);
        Assert.Equal((0f, 1f), (Volume(atmos[0]), Volume(atmos[1])));
        ShellPlay.FinishCurrentCut();
        FrameLoop.Seconds(1);
        // Scene "L1 S2" is the third cut, whose atmosphere is null.
        Assert.Equal("L1 S2", ShellPlay.Group.currentScene.name);
        Assert.Equal((0f, 0f), (Volume(atmos[0]), Volume(atmos[1])));
    }

    [Fact]
    public void ALinearSoundPlaysOnceAndThenIsFinished()
    {
        // A non-looping sound plays once. The test expects it to be done, and the FinishedState
        // set, within half a second.
        World.Start();
        var sound = World.Sound("Once");
        var source = World.Add("Source", null, typeof(FinishedState));
        source.AddComponent<LinearSound>().sound = sound;
        FrameLoop.Frames(2);
        Assert.Single(Playing(sound));
        Assert.False(source.GetComponent<FinishedState>().isFinished);
        FrameLoop.Seconds(0.5f);
        Assert.Empty(Playing(sound));
        Assert.True(source.GetComponent<FinishedState>().isFinished);
    }

    // A body falling onto a floor sounds once on impact, louder the harder it hits; sliding on it sounds while it slides.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ABodyHittingAFloorSounds(bool stay)
    {
        // The floor is a 100 × 1 box at the origin with its top at 0.5, so the ball of radius 0.5
        // starting at y 3 touches it after falling 2 units. Enter mode sounds once on impact; stay
        // mode sounds while the ball slides and falls silent once it is still.
        World.Start();
        var sound = World.Sound("Impact", stay);
        World.Add("Floor").AddComponent<BoxCollider2D>().size = new Vector2(100, 1);
        var body = World.Body(new Vector2(0, 3));
        // Inactive until the collider and the chosen collector and sound are on it.
        body.gameObject.SetActive(false);
        body.gravityScale = 1;
        body.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        if (stay)
        {
            body.gameObject.AddComponent<OnCollisionStayCollector>();
            body.gameObject.AddComponent<SoundOnCollisionStay>().sound = sound;
        }
        else
        {
            body.gameObject.AddComponent<OnCollisionEnterCollector>();
            body.gameObject.AddComponent<SoundOnCollisionEnter>().sound = sound;
        }
        body.gameObject.SetActive(true);
        // Half a second falls about 1.2 units under Unity's default 2D gravity of 9.81, short of
        // the 2 units needed, so nothing has played yet.
        FrameLoop.Seconds(0.5f);
        Assert.Empty(Playing(sound));
        // Steps up to 60 frames, stopping at the first frame a sound plays.
        for (int i = 0; i < 60 && Playing(sound).Length == 0; i++) FrameLoop.Frame();
        if (!stay)
        {
            var impact = Assert.Single(Playing(sound));
            Assert.InRange(impact.normalizedVolume, 0.2f, 0.8f);
            return;
        }
        // Slides the resting ball sideways to keep the stay contact sounding.
        body.velocity = new Vector2(8, 0);
        FrameLoop.Seconds(0.3f);
        Assert.True(Assert.Single(Playing(sound)).normalizedVolume > 0.01f);
        body.velocity = Vector2.zero;
        // With no velocity and no gravity the ball lies still, and the test expects the stay sound
        // to stop within a second.
        body.gravityScale = 0;
        FrameLoop.Seconds(1);
        Assert.Empty(Playing(sound));
    }

    [Theory]
    [InlineData(3, float.PositiveInfinity, 3)]
    [InlineData(10, 2.5f, 2)]
    public void SaturatedSoundsPlayTheNearestRequestsUpToTheLimitPerFrame(int maxPerFrame, float maxDistance, int played)
    {
        // Five requests come from owners at the camera's x + 5 down to x + 1. With a limit of 3
        // and no distance cap, the three nearest, at + 3, + 2 and + 1, are expected to play. With
        // a limit of 10 but a cap of 2.5, only + 2 and + 1 qualify.
        World.Start();
        var steps = FirstInstance<SaturatedSoundManagerList>.Object.stepPlayer;
        steps.maxPlayCountPerFrame = maxPerFrame;
        steps.GetComponent<SaturatedSoundDistanceFilter>().maxDistanceFromCenter = maxDistance;
        var cameraPosition = (Vector2)Camera.main.transform.position;
        var owners = Enumerable.Range(0, 5).Select(i => World.Add("Walker " + i)).ToArray();
        for (int i = 0; i < owners.Length; i++)
        {
            owners[i].transform.position = cameraPosition + new Vector2(5 - i, 0);
            steps.requests.Add(new SaturatedSoundRequest { owner = owners[i], volumeMultiplier = 1 });
        }
        FrameLoop.Frames(1);
        // All requests are used up in the frame, whether played or not.
        Assert.Empty(steps.requests);
        // Reversing puts the nearest owner first; PlayingOwners sorts by x ascending, the same
        // order.
        Assert.Equal(owners.Reverse().Take(played).Select(o => o.transform), PlayingOwners(steps.sound));
    }

    [Fact]
    public void AConditionPlaysItsSoundWhileItIsTrue()
    {
        World.Start();
        var sound = World.Sound("Alarm", true);
        // The test expects silence for value1 of 1 and 0 against value2 of 2, and the sound for 3.
        var go = World.Add("Condition", null, typeof(BoolValue));
        var condition = go.AddComponent<Condition_CompareIntValue>();
        condition.value1 = 1;
        condition.value2 = 2;
        go.AddComponent<GameplayConditionToSound>().sound = sound;
        FrameLoop.Frames(2);
        Assert.Empty(Playing(sound));
        condition.value1 = 3;
        FrameLoop.Frames(2);
        Assert.Single(Playing(sound));
        condition.value1 = 0;
        FrameLoop.Frames(2);
        Assert.Empty(Playing(sound));
    }

    /// <summary>
    /// Unlike Playing, counts every live instance of the definition whether or not its audio source
    /// is playing, ordered by owner x.
    /// </summary>
    static Transform[] PlayingOwners(SoundDefinition sound) =>
        Object.FindObjectsOfType<SoundInstance>().Where(i => i.definition == sound && i.isAlive).Select(i => i.owner).OrderBy(t => t.position.x).ToArray();

    // A condition that stays true requests the wave again each time it has finished, up to the maximum.
    [Fact]
    public void ATrueConditionRepeatsTheWaveUpToItsMaximum()
    {
        // The condition's BoolValue stays true, so the wave is requested again each time it
        // finishes. Two seconds are expected to allow exactly the two runs set by maxFinishCount,
        // after which the wave holds no wave data.
        World.Start();
        var singers = World.Singers(new Vector2(0, 0), new Vector2(3, 0));
        var wave = World.Add("Wave", null, typeof(WaveComponent), typeof(Wave_Sing), typeof(WaveDelayLinear));
        var action = World.Add("Action", null, typeof(ActionState));
        action.SetActive(false);
        action.AddComponent<Action_CreateWave>().waveObject = wave;
        action.AddComponent<ActionTarget>().targetObject = singers[0].transform.parent.gameObject;
        action.SetActive(true);
        var condition = World.Add("Condition", null, typeof(BoolValue));
        var request = condition.AddComponent<GameplayConditionToActionRequest>();
        request.sourceObject = condition;
        request.targetActionObject = action;
        request.maxFinishCount = 2;
        FrameLoop.Seconds(2);
        var state = action.GetComponent<ActionState>();
        Assert.Equal((ActionState.State.Idle, 2, 2), (state.state, state.startCount, state.finishCount));
        Assert.Empty(wave.GetComponent<WaveComponent>().actionWaveData);
    }

    // A splash at the water surface pushes the bodies around it and spawns its effect in the splash container.
    [Theory]
    [InlineData("Splash", 1)]
    [InlineData("Plunge", -1)]
    [InlineData("Appear", 0)]
    [InlineData("Wave", 0)]
    [InlineData("SoundWave", 0)]
    public void ASplashPushesNearbyBodiesAndSpawnsItsEffect(string kind, int push)
    {
        // The body sits 3 units right of the water at the same height. Splash is expected to push
        // it right, Plunge to pull it left, and the other kinds not to push, in every case with no
        // vertical velocity. Each kind spawns exactly one effect, named after its instantiator, at
        // the water's position.
        World.Start();
        var splashes = FirstInstance<SplashManager>.Object;
        splashes.splashInstantiator = World.Instantiator("Splash");
        splashes.plungeInstantiator = World.Instantiator("Plunge");
        splashes.surfaceInstantiator = World.Instantiator("Appear");
        splashes.waveInstantiator = World.Instantiator("Wave");
        splashes.soundWaveInstantiator = World.Instantiator("SoundWave");
        var body = World.Body(new Vector2(13, 20));
        body.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        var water = World.Add("Water", null, typeof(WaterSurfaceSplashState));
        water.transform.position = new Vector3(10, 20, 0);
        FrameLoop.Frames(1);
        var state = water.GetComponent<WaterSurfaceSplashState>();
        // The triggers are private, so the one matching the kind is set to true through
        // reflection.
        typeof(WaterSurfaceSplashState).GetField("trigger" + kind, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(state, true);
        FrameLoop.Frames(3);

        // Rounding to three decimals makes tiny leftover velocities count as zero.
        Assert.Equal(push, System.Math.Sign(System.Math.Round(body.velocity.x, 3)));
        Assert.Equal(0, body.velocity.y, 3);
        var spawned = Assert.Single(splashes.container.transform.Cast<Transform>());
        Assert.StartsWith(kind, spawned.name);
        Assert.Equal(water.transform.position, spawned.position);
    }

    [Fact]
    public void AVortexSwirlsItsParticlesDownAndInwards()
    {
        World.Start();
        var vortex = World.Add("Vortex", null, typeof(ParticleSystem), typeof(ParticleVortex));
        var ps = vortex.GetComponent<ParticleSystem>();
        // A single particle at radius 5 on the x axis, with no velocity of its own.
        ps.SetParticles(new[] { new ParticleSystem.Particle { position = new Vector3(5, 0, 0) } }, 1);
        FrameLoop.Frames(2);
        var read = new ParticleSystem.Particle[1];
        ps.GetParticles(read);
        var v = read[0].velocity;
        // At the start height: tangent 10 x (0, 0, 5), down 1, towards the axis 10 x 5.
        Assert.True(v.x < 0 && v.y < 0 && v.z > 0);
        Assert.Equal(-50, v.x / -v.y, 2);
        Assert.Equal(50, v.z / -v.y, 2);
    }

    [Fact]
    public void AFartFollowsItsObjectAndGoesWhenItsEffectAndSoundEnd()
    {
        // The fart's particles run once for 0.3 s. The instance is expected to follow the farter
        // while alive and, half a second later, be released, with the farter's reference cleared.
        World.Start();
        var fart = World.Instantiator("Fart");
        fart.prefab.AddComponent<SoundSource>().soundDefinition = World.Sound("Fart");
        var particles = new GameObject("Cloud").AddComponent<ParticleSystem>();
        var main = particles.main;
        main.loop = false;
        main.duration = 0.3f;
        particles.transform.SetParent(fart.prefab.transform, false);
        // The farter is expected to create its instance through this manager instantiator.
        FirstInstance<CharacterManager>.Object.fartInstantiator = fart;
        var farter = World.Add("Farter").AddComponent<Farter>();
        farter.requested = true;
        FrameLoop.Frames(2);
        var instance = farter.instance;
        Assert.True(instance);
        farter.transform.position = new Vector3(2, 3, 0);
        FrameLoop.Frames(1);
        Assert.Equal(new Vector3(2, 3, 0), instance.transform.position);
        FrameLoop.Seconds(0.5f);
        Assert.Null(farter.instance);
        Assert.False(instance && instance.activeInHierarchy);
    }

    // A billboard faces the camera as it turns.
    [Fact]
    public void ABillboardTakesTheCamerasRotation()
    {
        // Turning the camera 30 degrees about z is expected to turn the billboard the same 30
        // degrees within a frame.
        World.Start();
        var billboard = World.Add("Billboard", null, typeof(BillboardRotation));
        Camera.main.transform.rotation = Quaternion.Euler(0, 0, 30);
        FrameLoop.Frames(1);
        Assert.Equal(30, billboard.transform.eulerAngles.z, 3);
    }

    // Objects of a scene face and stand on the side the scene's saved angle points away from.
    [Theory]
    [InlineData(30, -2, 180)]
    [InlineData(150, 2, 0)]
    public void ObjectsMirrorByTheScenesAngle(float angle, float x, float rotation)
    {
        // A saved angle of 30 points to the right, so the mirrored object stands at -2 and the
        // flipped one faces 180. At 150 they stand at +2 and face 0, and the turned object takes
        // the angle itself either way.
        World.Start();
        var scene = World.Add("Scene", null, typeof(SceneState_Angle));
        SceneState_AngleUtils.SaveAngle(scene, angle);
        // Each scene object is built inactive so its scene reference is set before its component
        // wakes.
        GameObject SceneObject<T>() where T : Component
        {
            var go = World.Add(typeof(T).Name);
            go.SetActive(false);
            go.AddComponent<GameSceneReference>().sceneObject = scene;
            go.AddComponent<T>();
            go.SetActive(true);
            return go;
        }
        var mirrored = SceneObject<MirrorPositionBasedOnSceneAngle>();
        mirrored.GetComponent<MirrorPositionBasedOnSceneAngle>().offset = 2;
        var flipped = SceneObject<MirrorRotationBasedOnSceneAngle>();
        var turned = SceneObject<TransformRotationFromSceneAngle>();
        FrameLoop.Frames(1);
        Assert.Equal(new Vector3(x, 0, 0), mirrored.transform.position);
        Assert.Equal(rotation, flipped.transform.eulerAngles.z, 3);
        Assert.Equal(angle, turned.transform.eulerAngles.z, 3);
    }

    // An effect plays one of its animations once when it appears and is taken back when it ends.
    [Fact]
    public void AnEffectPlaysOnceAndGoesWhenItsAnimationEnds()
    {
        // The created effect is expected to start playing its one "Puff" animation and be gone
        // within a second, once the four frames end.
        World.Start();
        var effects = World.Instantiator("Effect");
        effects.prefab.AddComponent<SpriteAnimationRendering>();
        effects.prefab.AddComponent<SpriteAnimationPlayer>();
        effects.prefab.AddComponent<PlayAnimationOnceAfterEnable>().animations = new System.Collections.Generic.List<SpriteAnimation> { CharacterHarness.Anim("Puff", 4) };
        effects.prefab.AddComponent<DestroyWhenAnimationFinished>();
        FrameLoop.Frames(1);
        // Created after a frame, so the prefab's components are in place first.
        var effect = InstantiatorUtils.Create(effects, effects.transform, new Vector3(1, 2, 0));
        FrameLoop.Frames(2);
        Assert.True(effect && effect.activeInHierarchy);
        Assert.Equal("Puff", effect.GetComponent<SpriteAnimationPlayer>().currentAnim.name);
        FrameLoop.Seconds(1);
        Assert.False(effect && effect.activeInHierarchy);
    }

    [Fact]
    public void APulsingObjectScalesWithTimeAndIsResetWhenDisabled()
    {
        // A frequency of 0.25 makes the phase 2π × 0.25 × t = 0.5π × t, and an amplitude of 0.5
        // swings the scale between 0.5 and 1.5.
        World.Start();
        var pulsate = World.Add("Pulse").AddComponent<PulsateScale>();
        pulsate.amplitude = 0.5f;
        pulsate.frequency = 0.25f;
        FrameLoop.Frames(3);
        Assert.Equal(1 + Mathf.Sin(Time.unscaledTime * Mathf.PI * 0.5f) * 0.5f, pulsate.transform.localScale.x, 4);
        Assert.NotEqual(1, pulsate.transform.localScale.x);
        // Disabling resets the scale at once, with no frame needed.
        pulsate.enabled = false;
        Assert.Equal(Vector2.one, (Vector2)pulsate.transform.localScale);
    }

    [Theory]
    [InlineData(1, 1, true)]
    [InlineData(5.5f, 0.5f, true)]
    [InlineData(-3, 0, false)]
    public void AShadowIsCastOnTheSurfaceBelowItsSource(float height, float scale, bool visible)
    {
        // The shadow drops below the source by half its height, clamped to 2. At height 1 it sits
        // at -2.5 with scale 1, and at 5.5 at -4 with scale 0.5. At -3 the source is below the
        // surface, so the shadow has scale 0 and its renderer is off.
        World.Start();
        var surface = World.Add("Surface");
        surface.transform.position = new Vector3(0, -2, 0);
        var source = World.Add("Source");
        source.transform.position = new Vector3(4, -2 + height, 0);
        var shadow = World.Add("Shadow", null, typeof(SpriteRenderer));
        var projected = shadow.AddComponent<ProjectedShadow>();
        projected.sourceObject = source;
        projected.targetSurface = surface;
        projected.enableThreshold = -2;
        projected.enableFadeEnd = -1;
        FrameLoop.Frames(1);
        Assert.Equal(4, shadow.transform.position.x, 3);
        Assert.Equal(-2 + Mathf.Clamp(height * -0.5f, -2, 2), shadow.transform.position.y, 3);
        Assert.Equal(scale, shadow.transform.localScale.x, 3);
        Assert.Equal(visible, shadow.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void NoiseMovesAnObjectAroundItsStartAndBackWhenDisabled()
    {
        // An amplitude of 0.4 is expected to keep each axis within 0.2 of the start, and more than
        // 20 distinct offsets in 30 frames show it keeps moving.
        World.Start();
        var parent = World.Add("Parent");
        var noisy = World.Add("Noisy", parent.transform);
        noisy.transform.localPosition = new Vector3(1, 2, 0);
        var noise = noisy.AddComponent<NoiseMovement>();
        noise.noiseAmplitude = 0.4f;
        var seen = new System.Collections.Generic.HashSet<Vector3>();
        for (int i = 0; i < 30; i++)
        {
            FrameLoop.Frame();
            var offset = noisy.transform.localPosition - new Vector3(1, 2, 0);
            Assert.InRange(Mathf.Max(Mathf.Abs(offset.x), Mathf.Abs(offset.y)), 0, 0.2f);
            seen.Add(offset);
        }
        Assert.True(seen.Count > 20);
        noisy.SetActive(false);
        // The test expects the local position to read zero right after the object is deactivated.
        Assert.Equal(Vector3.zero, noisy.transform.localPosition);
    }

    [Fact]
    public void ASpriteMaskGivesItsRendererTheMaskTextureAndPlace()
    {
        // The mask sprite is 200 × 100 pixels, so 2 × 1 units with its pivot at the centre, placed
        // at (3, 0). The masked renderer is expected to get the inverted flag, the mask texture,
        // its scale and offset, and the mask's inverse transform.
        World.Start();
        var maskSource = World.Add("Mask").AddComponent<SpriteRenderer>();
        maskSource.sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
        maskSource.transform.position = new Vector3(3, 0, 0);
        var masked = World.Add("Masked", null, typeof(SpriteRenderer));
        // Inactive until the mask's source and inversion are set.
        masked.SetActive(false);
        var mask = masked.AddComponent<SpriteMask>();
        mask.maskSource = maskSource;
        mask.inverted = true;
        masked.SetActive(true);
        FrameLoop.Frames(1);
        var block = new MaterialPropertyBlock();
        masked.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
        // The stand-in keeps the shader values by name; the engine hands them to the shader.
        var values = (System.Collections.Generic.Dictionary<string, object>)typeof(MaterialPropertyBlock)
            .GetField("values", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(block);
        Assert.Equal(1f, values["_MaskInverted"]);
        Assert.Same(maskSource.sprite.texture, values["_MaskTex"]);
        Assert.Equal(new Vector4(0.5f, 1, 0, 0), values["_MaskTex_ST"]);
        // The mask's inverse transform takes its pivot's world point, (3, 0), to the pivot, (1, 0.5).
        Assert.Equal(new Vector3(1, 0.5f, 0), ((Matrix4x4)values["_MaskTransformInverse"]).MultiplyPoint(new Vector3(3, 0, 0)));
    }

    [Fact]
    public void TheFluidDebugTextureShowsPressureBelowAndVelocityAbove()
    {
        // The debug texture is one pixel wide per fluid cell. Its low row shows pressure mapped
        // over 10000..100000, its high row velocity over -1..1, and the renderer shows the
        // texture's sprite.
        Pipes.Start();
        var channel = Pipes.Channel("Channel", Vector2.zero, new Vector2(10, 0));
        var fluid = channel.GetComponent<Fluid1D>();
        var debug = World.Add("Debug", null, typeof(SpriteRenderer));
        debug.SetActive(false);
        var texture = debug.AddComponent<Fluid1DDebugTexture>();
        texture.fluidSource = fluid;
        Gradient BlackToWhite()
        {
            var gradient = new Gradient();
            // Black at 0 and white at 1 make each pixel's red channel equal to the normalized
            // value it shows.
            gradient.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) }, new[] { new GradientAlphaKey(1, 0) });
            return gradient;
        }
        texture.pressureGradient = BlackToWhite();
        texture.velocityGradient = BlackToWhite();
        debug.SetActive(true);
        FrameLoop.Frames(3);

        // The expected colours are read back from cell 1's own pressure and velocity after three
        // frames.
        var cell = Pipes.Cell(channel, 1);
        Assert.Equal(fluid.cell.Length, texture.texture.width);
        Assert.Same(texture.sprite, debug.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(Mathf.InverseLerp(10000, 100000, cell.pressure), texture.texture.GetPixel(1, 10).r, 2);
        Assert.Equal(Mathf.InverseLerp(-1, 1, cell.velocity), texture.texture.GetPixel(1, 90).r, 2);
    }

    // The performance display shows the tick and frame rates and the frame settings.
    [Fact]
    public void ThePerformanceDisplayShowsTheFrameRates()
    {
        World.Start();
        var display = World.Add("Performance", null, typeof(TMPro.TextMeshProUGUI), typeof(DeltaTimeDebug), typeof(FrameTickDebug), typeof(UIPerformanceDisplay));
        FrameLoop.Frames(10);
        var text = display.GetComponent<TMPro.TextMeshProUGUI>().text;
        var fps = FirstInstance<FpsManager>.Object;
        var lines = text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        Assert.StartsWith("Ticks: ", lines[0]);
        Assert.StartsWith("Tick fps: ", lines[1]);
        // The frame loop is expected to run at exactly 60 frames per second.
        Assert.Equal("Unity fps: 60.00", lines[3]);
        Assert.Equal(new[] { $"Vsync: {fps.vsyncCount}", $"Refresh Rate: {fps.refreshRate}", $"Desired fps: {fps.desiredFrameRate}", $"Target fps: {fps.targetFrameRate}" }, lines.Skip(4).Take(4));
        Assert.Equal(10, display.GetComponent<DeltaTimeDebug>().deltaTimeHistory.valueCount);
    }
}
