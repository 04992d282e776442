/*
 * Drives the game's force and character systems through whole frames and checks where bodies,
 * particles and characters end up. World builds scene objects by hand after starting the game as
 * the host does, while the character tests go through CharacterHarness instead. Each test starts
 * the game, adds components to plain objects and advances time with FrameLoop. It then compares
 * positions, velocities or state with directions or values worked out from its setup. Moved and
 * AssertDirection carry most checks: one measures a body's displacement over some frames, the
 * other compares that displacement with an expected direction.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts the game as the host does and builds the objects a scene would hold for a job.</summary>
static class World
{
    public static void Start()
    {
        // Clearing stored preferences first means values saved by an earlier test or run cannot
        // change how the host starts.
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        // The host is given 30 frames to finish starting before a test builds its own objects.
        FrameLoop.Frames(30);
    }

    public static GameObject Add(string name, Transform parent = null, params System.Type[] components)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the new object's local transform, so a child starts at its
        // parent's origin; with a null parent the object stays at the scene root.
        if (parent) go.transform.SetParent(parent, false);
        // Components are added in the order given; the modifier test below relies on a modifier
        // coming after the force it scales.
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>A body without gravity at the given position.</summary>
    public static Rigidbody2D Body(Vector2 position, Transform parent = null)
    {
        var body = Add("Body", parent).AddComponent<Rigidbody2D>();
        // Zero gravity leaves the body moved only by the forces a test adds, so its displacement
        // can be compared with a single expected direction.
        body.gravityScale = 0f;
        body.transform.position = position;
        return body;
    }

    /// <summary>A sound with one blank clip, as the sound assets hold.</summary>
    public static SoundDefinition Sound(string name, bool loop = false)
    {
        var sound = ScriptableObject.CreateInstance<SoundDefinition>();
        sound.loop = loop;
        // 4410 samples at 44100 Hz on one channel give a blank clip a tenth of a second long.
        sound.clips = new System.Collections.Generic.List<AudioClip> { AudioClip.Create(name, 4410, 1, 44100, false) };
        return sound;
    }

    /// <summary>An instantiator making copies of a blank prefab.</summary>
    public static InstantiatorComponent Instantiator(string name)
    {
        var prefab = FrameLoop.MakePrefab(new GameObject(name + " Prefab"));
        // BasicInstantiatorComponent is added before InstantiatorComponent is created on the same
        // object.
        var instantiator = Add(name, null, typeof(BasicInstantiatorComponent)).AddComponent<InstantiatorComponent>();
        instantiator.prefab = prefab;
        instantiator.objectName = name;
        return instantiator;
    }

    /// <summary>Singers under one group, with the tone and note the character manager holds for them.</summary>
    public static Singer[] Singers(params Vector2[] positions)
    {
        // The scale and notes instantiator are set on the first CharacterManager found, so every
        // singer made here shares that one scale and instantiator.
        var characters = FirstInstance<CharacterManager>.Object;
        characters.soundScale = ScriptableObject.CreateInstance<SoundScale>();
        characters.soundScale.tones = new System.Collections.Generic.List<Tone> { new Tone { sound = Sound("Tone") } };
        characters.singInstantiator = Instantiator("Notes");
        // All singers are children of one Singers object; the cluster tests take that parent as
        // the choir and add their components to it.
        var group = Add("Singers");
        // ToArray forces the lazy Select, so every singer exists before the array is returned.
        return positions.Select(p =>
        {
            var singer = Add("Singer", group.transform);
            singer.transform.position = p;
            return singer.AddComponent<Singer>();
        }).ToArray();
    }

    /// <summary>A world rectangle that follows the camera's view.</summary>
    public static WorldRectangle ScreenRectangle()
    {
        var screen = Add("Screen Rectangle", null, typeof(WorldRectangle), typeof(WorldRectangleFromScreen));
        return screen.GetComponent<WorldRectangle>();
    }

    /// <summary>A group of bodies under one object with a force buffer that reads and writes them.</summary>
    public static GameObject ForceGroup(params Vector2[] positions)
    {
        // The bodies become children in the order of positions, so index 0 of
        // GetComponentsInChildren is the first position, which Moved(group, index) and the tests
        // rely on.
        var group = Add("Force Group", null, typeof(Rigidbody2DGroup), typeof(Rigidbody2DGroupFromChildren), typeof(ForceBuffer), typeof(ForceBuffer_Integrate));
        foreach (var position in positions) Body(position, group.transform);
        return group;
    }
}

public class WorldForceTests
{
    /// <summary>
    /// Picks a body by child index in the group; children come back in sibling order.
    /// </summary>
    static Vector2 Moved(GameObject group, int index, int frames = 10) => Moved(group.GetComponentsInChildren<Rigidbody2D>()[index], frames);

    static Vector2 Moved(Rigidbody2D body, int frames = 10)
    {
        // Returns displacement, not position, so where a body starts does not matter to the
        // comparison.
        var start = body.position;
        FrameLoop.Frames(frames);
        return body.position - start;
    }

    static void AssertDirection(Vector2 expected, Vector2 moved, float maxAngle = 2f)
    {
        // A zero expected direction has no angle to compare with, so it means the body must stay
        // within 0.01 of where it began.
        if (expected == Vector2.zero)
        {
            Assert.True(moved.magnitude < 0.01f, $"moved: {moved}");
            return;
        }
        Assert.True(moved.magnitude > 0.01f, $"not moved: {moved}");
        // Vector2.Angle gives an unsigned angle in degrees; for expected (0, 1) and moved (0.02,
        // 1) it is about 1.15, inside the default 2.
        Assert.True(Vector2.Angle(expected, moved) < maxAngle, $"moved {moved}, expected along {expected}");
    }

    /// <summary>
    /// Each row gives a force, the single body's start position and the direction it should move in
    /// over ten frames; for ToTargetSimple at (3, 4) that is straight back to the origin along (-3,
    /// -4).
    /// </summary>
    [Theory]
    [InlineData("Direction", 1, 0, 0, 1)]
    [InlineData("DirectionFromPoint", -3, 0, -1, 0)]
    [InlineData("DirectionFaded", 5, 0, -1, 0)]
    [InlineData("ToTargetSimple", 3, 4, -3, -4)]
    [InlineData("ToTargetFaded", 3, 4, -3, -4)]
    [InlineData("Tangent", 15, 0, 0, 1)]
    [InlineData("SurfaceTension", 5, 10, -48, -21.333f)]
    [InlineData("ToHole", 5, 0, -1, 0)]
    [InlineData("Push", 3, 0, 1, 0)]
    [InlineData("Flocking", 2, 0, -1, 0)]
    [InlineData("Line", 5, 0, -1, 0)]
    // A body on the target, the hole's centre or the push source has no direction, and a boid
    // with no neighbour near it has nothing to cohere to: none of them moves.
    [InlineData("ToTargetSimple", 0, 0, 0, 0)]
    [InlineData("ToHole", 0, 0, 0, 0)]
    [InlineData("Push", 0, 0, 0, 0)]
    [InlineData("Flocking", 20, 0, 0, 0)]
    public void EachForceMovesTheBodiesOfItsGroupAsItsCodeSays(string force, float x, float y, float dirX, float dirY)
    {
        World.Start();
        var group = World.ForceGroup(new Vector2(x, y));
        // The body under test is fetched before the switch: in the Line case the leader is made
        // first sibling, and fetching afterwards would return the leader instead.
        var body = group.GetComponentInChildren<Rigidbody2D>();
        switch (force)
        {
            case "Direction": group.AddComponent<ForceBufferForce_Direction>().angle = 90; break;
            case "DirectionFromPoint": group.AddComponent<ForceBufferForce_DirectionFromPoint>().force = 50; break;
            case "DirectionFaded": group.AddComponent<ForceBufferForce_DirectionFaded>(); break;
            case "ToTargetSimple": group.AddComponent<ForceBufferForce_ToTargetSimple>(); break;
            case "ToTargetFaded": group.AddComponent<ForceBufferForce_ToTargetFaded>().settings.forceToPosition = new FloatRange(5, 5); break;
            case "Tangent": group.AddComponent<ForceBufferForce_Tangent>().settings.tangentForce = new FloatRange(50, 50); break;
            case "SurfaceTension": group.AddComponent<ForceBufferForce_SurfaceTension>(); break;
            case "ToHole": group.AddComponent<ForceBufferForce_ToHole>().inputAngles.Add(0); break;
            case "Push":
                // The push source is a force group of its own with one body at the origin; making
                // it kinematic keeps forces from moving it, so only the pushed body changes the
                // distance between them.
                var source = World.ForceGroup(Vector2.zero);
                source.GetComponentInChildren<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                group.AddComponent<ForceBufferForce_Push>().sourceGroupObject = source;
                break;
            case "Flocking":
                // A neighbour at the origin, beyond the separation distance: cohesion pulls the two together.
                World.Body(Vector2.zero, group.transform);
                group.AddComponent<ForceBufferForce_Flocking>().forceWeights.alignForceMultiplier = 0;
                break;
            case "Line":
                // The leader comes first; each body after it is pulled towards the one before.
                World.Body(Vector2.zero, group.transform).transform.SetAsFirstSibling();
                group.AddComponent<ForceBufferForce_Line>();
                break;
        }
        AssertDirection(new Vector2(dirX, dirY), Moved(body));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BodiesOffScreenArePushedBackAndThoseOnItAreLeft(bool separateAxis)
    {
        World.Start();
        var screen = World.ScreenRectangle();
        // The first body starts 10 units right of the screen's right edge at height 5; the second
        // starts at (1, 1), inside the screen.
        var outside = new Vector2(screen.rect.xMax + 10, 5);
        var group = World.ForceGroup(outside, new Vector2(1, 1));
        // Each body gets its own BoundsState pointing at the screen rectangle.
        foreach (var body in group.GetComponentsInChildren<Rigidbody2D>()) body.gameObject.AddComponent<BoundsState>().containerBounds = screen;
        if (separateAxis) group.AddComponent<ForceBufferForce_KeepOnScreenSeparateAxis>();
        else group.AddComponent<ForceBufferForce_KeepOnScreen>();

        var inside = group.GetComponentsInChildren<Rigidbody2D>()[1];
        // The plain variant is expected to move the stray body along minus its start position,
        // back towards the origin; the separate-axis variant is expected to move it only to the
        // left.
        AssertDirection(separateAxis ? Vector2.left : -outside, Moved(group, 0, 3));
        // Exact equality: a body inside the screen must receive no force at all, not just a small
        // one.
        Assert.Equal(new Vector2(1, 1), inside.position);
    }

    [Theory]
    [InlineData("Multiply", 0.5f)]
    [InlineData("MultiplyPerObject", 0f)]
    [InlineData("FadeInOnDirection", 0.25f)]
    [InlineData("FadeInOnDirectionAbs", 0.25f)]
    [InlineData("ResetForceOfNotSinging", 0f)]
    public void ModifiersScaleTheForcesAddedBeforeThem(string modifier, float scale)
    {
        World.Start();
        // Two identical groups with the same upward force; only the second gets a modifier, so its
        // motion can be compared with the first's as a ratio.
        var plain = World.ForceGroup(new Vector2(-5, 0));
        var modified = World.ForceGroup(new Vector2(-5, 0));
        foreach (var group in new[] { plain, modified }) group.AddComponent<ForceBufferForce_Direction>().angle = 90;
        switch (modifier)
        {
            case "Multiply": modified.AddComponent<ForceBufferMultiply>().multiplier = 0.5f; break;
            case "MultiplyPerObject":
                modified.AddComponent<ForceBufferMultiplyPerObject>();
                modified.GetComponentInChildren<Rigidbody2D>().gameObject.AddComponent<PerObjectForceMultiplier>().multiplier = 0;
                break;
            // The 0.25 expected in both fade-in rows matches the body's x of -5 taken linearly
            // through the range: (-5 - (-10)) / 20 for the signed range and 5 / 20 for the
            // absolute one.
            case "FadeInOnDirection": modified.AddComponent<ForceBufferFadeInOnDirection>().inputRange = new FloatRange(-10, 10); break;
            case "FadeInOnDirectionAbs": modified.AddComponent<ForceBufferFadeInOnDirectionAbs>().inputRange = new FloatRange(0, 20); break;
            case "ResetForceOfNotSinging":
                modified.AddComponent<ForceBufferResetForceOfNotSinging>();
                // A Singer left as added is expected to count as not singing, so the force on its
                // body is reset to zero.
                modified.GetComponentInChildren<Rigidbody2D>().gameObject.AddComponent<Singer>();
                break;
        }
        var modifiedBody = modified.GetComponentInChildren<Rigidbody2D>();
        // Both groups run over the same ten frames, so the plain group's displacement is the
        // reference.
        var plainMoved = Moved(plain, 0);
        // Both start at y = 0, so the modified body's y equals its displacement; the two are
        // compared to three decimal places.
        Assert.Equal(scale * plainMoved.y, modifiedBody.position.y, 3);
    }

    // The player steers the suction to the hole: only bodies in the pressed pointer's direction are pulled in.
    [Fact]
    public void ThePressedPointerChoosesWhichBodiesThePullToTheHoleTakes()
    {
        World.Start();
        var group = World.ForceGroup(new Vector2(5, 0), new Vector2(0, 5));
        group.AddComponent<ForceBufferForce_ToHole>();
        group.AddComponent<ForceBufferForce_ToHoleInputAnglesFromMouse>();
        var bodies = group.GetComponentsInChildren<Rigidbody2D>();
        // The pointer is placed over world point (3, 0.5), in the direction of the body at (5, 0)
        // and away from the one at (0, 5).
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(3, 0.5f, 0));
        Input.SetMouseButton(0, true);
        FrameLoop.Frames(5);
        Assert.True(bodies[0].velocity.x < -1);
        // The body away from the pointer's direction must have no velocity at all.
        Assert.Equal(Vector2.zero, bodies[1].velocity);
        Input.SetMouseButton(0, false);
        FrameLoop.Frames(2);
        // After release, two frames pass before the velocity is sampled; with no gravity, an
        // unchanged velocity over three more frames shows that no pull is applied any more.
        var stopped = bodies[0].velocity;
        FrameLoop.Frames(3);
        Assert.Equal(stopped, bodies[0].velocity);
    }

    [Fact]
    public void NoiseForcesMoveEachBodyItsOwnWay()
    {
        World.Start();
        // A fixed seed makes the random forces the same on each run.
        Random.InitState(1);
        var random = World.ForceGroup(new Vector2(0, 0), new Vector2(30, 0));
        random.AddComponent<ForceBufferForce_Random>().forceMultiplier = 50;
        var perlin = World.ForceGroup(new Vector2(0.3f, 0.6f), new Vector2(30.7f, 10.2f));
        perlin.AddComponent<ForceBufferForce_PerlinNoise>();
        FrameLoop.Frames(5);
        foreach (var group in new[] { random, perlin })
        {
            var bodies = group.GetComponentsInChildren<Rigidbody2D>();
            Assert.All(bodies, b => Assert.True(b.velocity.magnitude > 0.01f));
            // More than 5 degrees between the two velocities shows that each body gets its own
            // force rather than one shared vector.
            Assert.True(Vector2.Angle(bodies[0].velocity, bodies[1].velocity) > 5f);
        }
    }

    [Fact]
    public void AForceOnAParticleSystemChangesItsParticlesVelocities()
    {
        World.Start();
        // ParticleSystemState stands where a body group would, letting the force buffer read and
        // write the particles.
        var particles = World.Add("Particles", null, typeof(ParticleSystem), typeof(ParticleSystemState), typeof(ForceBuffer), typeof(ForceBuffer_Integrate));
        var ps = particles.GetComponent<ParticleSystem>();
        // Two particles are placed by hand with zero velocity, so any velocity read back comes
        // from the force.
        ps.SetParticles(new[] { new ParticleSystem.Particle { position = new Vector3(1, 2, 0) }, new ParticleSystem.Particle { position = new Vector3(3, 4, 0) } }, 2);
        particles.AddComponent<ForceBufferForce_Direction>().angle = 90;
        FrameLoop.Frames(3);
        // The array has four slots, so the returned count, not the array's size, shows that
        // exactly the two particles remain.
        var read = new ParticleSystem.Particle[4];
        Assert.Equal(2, ps.GetParticles(read));
        // An angle of 90 is expected to act straight up: x stays zero to four decimals.
        Assert.All(read.Take(2), p => { Assert.Equal(0, p.velocity.x, 4); Assert.True(p.velocity.y > 1f); });
    }

    [Fact]
    public void APressedPointerPushesNearbyBodiesAwayAlongY()
    {
        World.Start();
        // The bodies are placed relative to the world point under screen pixel (960, 540), where
        // the pointer is then pressed.
        var cursor = Camera.main.ScreenToWorldPoint(new Vector3(960, 540, 0));
        var group = World.ForceGroup((Vector2)cursor + new Vector2(5, 10), (Vector2)cursor + new Vector2(5, -10), (Vector2)cursor + new Vector2(0, 10));
        group.AddComponent<InputList2D>();
        group.AddComponent<InputList_MouseInput>();
        group.AddComponent<ForceBufferForce_DirectionalInput>().maxForce = 1000;
        var bodies = group.GetComponentsInChildren<Rigidbody2D>();
        Input.mousePosition = new Vector3(960, 540, 0);
        Input.SetMouseButton(0, true);
        FrameLoop.Frames(5);
        Assert.True(bodies[0].velocity.y > 1f);
        Assert.True(bodies[1].velocity.y < -1f);
        // The third body sits directly above the cursor and is expected to get no force; the two
        // offset sideways are pushed up or down by the sign of their y offset.
        Assert.Equal(Vector2.zero, bodies[2].velocity);
    }

    // Singers that touch form a cluster, and the cluster force pulls each towards its cluster's centre.
    [Fact]
    public void SingersFormClustersThatPullTogether()
    {
        World.Start();
        var singers = World.Singers(new Vector2(0, 0), new Vector2(1.5f, 0), new Vector2(3, 0), new Vector2(10, 0), new Vector2(1.5f, 1));
        var choir = singers[0].transform.parent.gameObject;
        // The choir is inactive while its components are added, so they all wake and enable
        // together once it is activated again, after every singer has its ClusterMember and body.
        choir.SetActive(false);
        foreach (var singer in singers)
        {
            singer.gameObject.AddComponent<ClusterMember>();
            singer.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            // Singer 4 is the only one not singing.
            singer.isSinging = singer != singers[4];
        }
        choir.AddComponent<ClusterCollection>().mainCluster = new Cluster();
        // dist 2 links singers 0, 1 and 2, spaced 1.5 apart, into one chain; singer 3 at x = 10 is
        // too far from all of them.
        choir.AddComponent<ClusterSettings>().dist = 2;
        choir.AddComponent<ChildrenToClusterCollection>();
        choir.AddComponent<SingToClusterMemberEnabled>();
        foreach (var type in new[] { typeof(Rigidbody2DGroup), typeof(Rigidbody2DGroupFromChildren), typeof(ForceBuffer), typeof(ForceBuffer_Integrate), typeof(ForceBufferForce_ToCenterOfCluster) })
            choir.AddComponent(type);
        choir.SetActive(true);
        FrameLoop.Frames(1);

        var clusters = choir.GetComponent<ClusterCollection>().clusters;
        Cluster ClusterOf(int i) => singers[i].GetComponent<ClusterMember>().cluster;
        // Three clusters are expected: singers 0 to 2, singer 3 alone, and singer 4, kept apart
        // from singer 1 though only 1 away because it is not singing.
        Assert.Equal(3, clusters.Count);
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => singers[i].GetComponent<ClusterMember>()), ClusterOf(0).members.OrderBy(m => m.position.x));
        // The centre is the mean of the members: (0 + 1.5 + 3) / 3 = 1.5 on x.
        Assert.Equal(new Vector2(1.5f, 0), ClusterOf(0).center);
        Assert.Same(ClusterOf(0), ClusterOf(2));
        Assert.NotSame(ClusterOf(1), ClusterOf(4));
        Assert.Single(ClusterOf(3).members);

        FrameLoop.Frames(5);
        var bodies = singers.Select(s => s.GetComponent<Rigidbody2D>()).ToArray();
        // The two ends of the chain move inward towards x = 1.5; singer 3, alone at its own
        // centre, stays exactly where it was.
        Assert.True(bodies[0].position.x > 0 && bodies[2].position.x < 3);
        Assert.Equal(new Vector2(10, 0), bodies[3].position);
    }

    // A choir script spreads a singer's note to the others of its cluster.
    [Fact]
    public void ASingersNoteSpreadsThroughItsCluster()
    {
        World.Start();
        var singers = World.Singers(new Vector2(0, 0), new Vector2(1.5f, 0), new Vector2(10, 0));
        // A C2 tone with a sound is added so the scale holds the pitch this test sings.
        FirstInstance<CharacterManager>.Object.soundScale.tones.Add(new Tone { tonePitch = TonePitch.C2, sound = World.Sound("C2") });
        var choir = singers[0].transform.parent.gameObject;
        choir.SetActive(false);
        foreach (var singer in singers) singer.gameObject.AddComponent<ClusterMember>();
        choir.AddComponent<ClusterCollection>().mainCluster = new Cluster();
        choir.AddComponent<ClusterSettings>().dist = 2;
        choir.AddComponent<ChildrenToClusterCollection>();
        choir.SetActive(true);
        // The spreading script is created only after the choir is active and its clusters exist.
        World.Add("Script").AddComponent<UpdatableSceneScript_SingClusterSpread>().targetObject = choir;
        singers[0].tonePitch = TonePitch.C2;
        singers[0].isSinging = true;
        FrameLoop.Frames(3);
        // Singer 1, in singer 0's cluster, takes up its note; singer 2 is alone and stays silent
        // with the A1 the test expects of a singer whose pitch was never set.
        Assert.Equal(new[] { (true, TonePitch.C2), (true, TonePitch.C2), (false, TonePitch.A1) }, singers.Select(s => (s.isSinging, s.tonePitch)));
    }

    // A repelling effector springs to the group's first character and pushes harder the faster it moves.
    [Fact]
    public void ARepelEffectorFollowsTheFirstCharacterOfItsGroup()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var repel = World.Add("Repel", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(PointEffector2D));
        repel.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The collider is a trigger used by the effector, so the effector acts on overlapping
        // bodies instead of the collider blocking them.
        repel.GetComponent<Collider2D>().isTrigger = repel.GetComponent<Collider2D>().usedByEffector = true;
        repel.AddComponent<RepelEffector>().target = group.gameObject;
        FrameLoop.Frames(3);
        // With no character in the group yet, the effector's collider is expected to be switched
        // off.
        Assert.False(repel.GetComponent<Collider2D>().enabled);

        var character = CharacterHarness.Spawn(group, new Vector2(2, 1));
        FrameLoop.Frames(3);
        Assert.True(repel.GetComponent<Collider2D>().enabled);
        Assert.Equal(new Vector2(2, 1), repel.GetComponent<Rigidbody2D>().position);
        // The character is moved 4 to the right, to (6, 1), so the effector has to catch up with
        // it.
        CharacterPhysicsRigidbodyStateUtils.MoveByOffset(character.physicsRigidbodyState, character.outOfScreen, character.inputObjectState, new Vector2(4, 0));
        FrameLoop.Seconds(0.3f);
        // While the effector is still catching up, its force magnitude is expected to be negative.
        Assert.True(repel.GetComponent<PointEffector2D>().forceMagnitude < 0);
        FrameLoop.Seconds(3);
        Assert.True(Vector2.Distance(new Vector2(6, 1), repel.GetComponent<Rigidbody2D>().position) < 0.1f);
        // Once it has settled within 0.1 of (6, 1), the force is expected to be back at zero.
        Assert.Equal(0, repel.GetComponent<PointEffector2D>().forceMagnitude, 2);
    }

    // A character outside its group's circle or square is pushed back towards the group.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    [InlineData(false, 5)] // a square away from the origin stays around its group
    public void GroupShapesPushStrayMembersBack(bool circle, float groupX = 0)
    {
        CharacterHarness.Start();
        var group = CharacterHarness.SceneObject<CharacterGroup>(g =>
        {
            g.transform.position = new Vector3(groupX, 0, 0);
            g.gameObject.AddComponent<Radius>();
            if (circle) g.gameObject.AddComponent<CircleGroupShape>();
            else g.gameObject.AddComponent<RectGroupShape>();
        });
        // One character starts 0.2 from the group's centre, the other 8 away, outside any radius
        // the test accepts.
        var inside = CharacterHarness.Spawn(group, new Vector2(groupX + 0.2f, 0));
        var stray = CharacterHarness.Spawn(group, new Vector2(groupX + 8, 0));
        FrameLoop.Frames(2);
        float radius = group.GetComponent<Radius>().value;
        // The radius is read after two frames and must fall between 0.1 and 4, so the stray at 8
        // is sure to start outside it.
        Assert.InRange(radius, 0.1f, 4f);
        FrameLoop.Seconds(1);
        // After one second the stray must be back within 6 of the centre without passing it, and
        // still on the x axis to one decimal.
        Assert.InRange(stray.physicsPosition.x, groupX, groupX + 6);
        Assert.Equal(0, stray.physicsPosition.y, 1);
        Assert.InRange(Vector2.Distance(inside.physicsPosition, new Vector2(groupX, 0)), 0, radius);
    }

    // The character-group path: forces are read from and added to each character's physics state.
    [Theory]
    [InlineData("ToTargetIfIdle", 5, 0, -1, 0, 2)]
    [InlineData("ResetIfClose", 5, 0, 0, 1, 2)]
    [InlineData("ResetIfClose", 1, 0, 0, 0, 2)]
    [InlineData("Stream", 0, 0, 1, 0, 20)]
    [InlineData("KeepOnScreen", 30, 0, -1, 0, 2)]
    public void EachForceMovesTheCharactersOfItsGroupAsItsCodeSays(string force, float x, float y, float dirX, float dirY, float maxAngle)
    {
        // Rows carry a sixth value, the allowed angle; Stream is given 20 degrees where the others
        // get 2.
        CharacterHarness.Start();
        var group = CharacterHarness.SceneObject<CharacterGroup>(g =>
        {
            var go = g.gameObject;
            go.AddComponent<ForceBuffer>();
            go.AddComponent<ForceBuffer_Integrate>();
            switch (force)
            {
                case "ToTargetIfIdle":
                    go.AddComponent<ForceBufferConditionData>();
                    go.AddComponent<ForceBufferConditionIsIdle>();
                    var toTarget = go.AddComponent<ForceBufferForce_ToTargetIfConditionIsMet>();
                    // The to-target force is scaled by 500 when the idle condition holds and by 0
                    // when it does not, so any movement shows the condition was met.
                    toTarget.conditionTrueForceMultiplier = 500;
                    toTarget.conditionFalseForceMultiplier = 0;
                    break;
                case "ResetIfClose":
                    go.AddComponent<ForceBufferForce_Direction>().angle = 90;
                    // At (5, 0) the character is beyond minDist 3 and moves up under the direction
                    // force; at (1, 0) it is within 3 and is expected not to move at all.
                    go.AddComponent<ForceBufferResetIfClose>().minDist = 3;
                    break;
                case "Stream":
                    go.AddComponent<Direction2D>().direction = Vector2.right;
                    go.AddComponent<ForceBufferForce_Stream>();
                    break;
                case "KeepOnScreen":
                    go.AddComponent<ForceBufferForce_KeepOnScreen>().keepOnScreenForceMultiplier = 500;
                    break;
            }
        });
        var character = CharacterHarness.Spawn(group, new Vector2(x, y));
        // Only the KeepOnScreen row needs a screen rectangle; it is set after spawning, on the
        // character's own outOfScreen state.
        if (force == "KeepOnScreen") character.outOfScreen.containerBounds = World.ScreenRectangle();
        // Two frames pass before the start is read, so movement from spawning is left out of the
        // measured displacement.
        FrameLoop.Frames(2);
        var start = character.physicsPosition;
        FrameLoop.Frames(10);
        AssertDirection(new Vector2(dirX, dirY), character.physicsPosition - start, maxAngle);
    }

    // A wave sends each character to half its position when the wave reaches it.
    [Fact]
    public void AMoveWaveSendsEachCharacterInTurn()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        // Two characters on one line, 4 and 8 from the origin, so the linear delay reaches the
        // near one first.
        var near = CharacterHarness.Spawn(group, new Vector2(4, 0));
        var far = CharacterHarness.Spawn(group, new Vector2(8, 0));
        FrameLoop.Frames(2);
        var wave = CharacterHarness.SceneObject<WaveComponent>(w =>
        {
            w.gameObject.AddComponent<WaveDelayLinear>();
            w.gameObject.AddComponent<Wave_MoveToScaledPosition>();
        });
        CharacterHarness.SceneObject<ActionState>(a =>
        {
            a.gameObject.AddComponent<Action_CreateWave>().waveObject = wave.gameObject;
            a.gameObject.AddComponent<ActionTarget>().targetObject = group.gameObject;
            // Marking the action as requested makes it create the wave aimed at the group.
            a.state = ActionState.State.Requested;
        });
        // Reads the settings the character is currently steering by.
        CharacterTargetSettings.TargetSettings Target(Character c) => c.currentTargetSettings.currentSettings;
        FrameLoop.Seconds(0.6f);
        // After 0.6 seconds the near character targets (2, 0), half of its (4, 0), while the far
        // one has no position target yet.
        Assert.Equal((CharacterMovementTargetMode.Position, new Vector2(2, 0)), (Target(near).targetMode, Target(near).targetPosition));
        Assert.NotEqual(CharacterMovementTargetMode.Position, Target(far).targetMode);
        FrameLoop.Seconds(0.4f);
        // By one second the wave has reached the far character too, which targets half of (8, 0).
        Assert.Equal(new Vector2(4, 0), Target(far).targetPosition);
        FrameLoop.Seconds(2f);
        // Two more seconds let the near character travel towards x = 2; the range allows for it
        // not having fully arrived.
        Assert.InRange(near.physicsPosition.x, 1.5f, 3.5f);
    }

    // A character grows while the pointer is over it, less while it is pressed, and shrinks back.
    [Fact]
    public void ACharacterUnderThePointerGrowsAsFeedback()
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1));
        var feedback = character.inputFeedback;
        var look = character.GetComponentInChildren<SpriteRenderer>().transform;
        // The character's sprite is the object the feedback scales.
        feedback.targetObjects.Add(look.gameObject);
        feedback.scaleAdd = 0.5f;
        // The pointer starts released and away from the character at (2, 1), so the sprite stays
        // at scale 1.
        CharacterHarness.Pointer(new Vector2(-6, -3), false);
        FrameLoop.Frames(3);
        Assert.Equal(1, look.localScale.x, 3);
        // Sets the pointer and waits 0.3 seconds for the scale to settle before reading it.
        float Settled(Vector2 pointer, bool pressed)
        {
            CharacterHarness.Pointer(pointer, pressed);
            FrameLoop.Seconds(0.3f);
            return look.localScale.x;
        }
        // Hovering adds the full scaleAdd: 1 + 0.5 = 1.5.
        Assert.Equal(1.5f, Settled(character.physicsPosition, false), 3);
        // Pressing adds half of it: 1 + 0.25 = 1.25.
        Assert.Equal(1.25f, Settled(character.physicsPosition, true), 3);
        Assert.Equal(1f, Settled(new Vector2(-6, -3), false), 3);
    }
}
