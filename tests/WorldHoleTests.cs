/*
 * Builds characters and hole objects by hand, then steps the frame loop to check how holes act on
 * them. The four behaviours are a physics hole that pulls its group's members in and counts falls,
 * a jump into a hole that leaves an overlapping character unpushed, a dive hole that opens, swirls
 * and takes divers inside its view, and a wall of squeeze holes that characters spawn into, get
 * stuck in and pop out of. Walkers.Start must run before Walkers.Spawn, because it starts the game
 * and fills the static pool that Spawn draws from. Each test then advances time with
 * FrameLoop.Frame, Frames or Seconds and asserts on component state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Characters as the game spawns them: a pooled walker prefab carrying the character's
/// components, and short blank animations in the shared character resources.
/// </summary>
static class Walkers
{
    /// <summary>
    /// Written by Start and read by Spawn; each Start replaces it with a pool built around a
    /// freshly assembled walker prefab, so Start must come first.
    /// </summary>
    static GameObjectPoolInstantiator pool;

    /// <summary>
    /// Starts the game and gives the character manager its physics and input object prefabs, then
    /// adds one blank animation each to the stand and passive-fall lists. It then assembles the
    /// walker prefab from the listed component types and wraps it in the pool that Spawn uses.
    /// </summary>
    public static void Start()
    {
        Pipes.StartGame();
        var manager = FirstInstance<CharacterManager>.Object;
        manager.physicsObjectPool.prefab = PhysicsObjectPrefab();
        manager.inputObjectPool.prefab = InputObjectPrefab();
        var resources = manager.resources;
        resources.standAnims.Add(Animation("stand"));
        resources.fallingFallPassiveAnims.Add(Animation("fall"));
        var prefab = new GameObject("Walker");
        // Components added to an inactive object get no Awake or OnEnable, so the walker's
        // components only wake once the whole set is on the prefab.
        prefab.SetActive(false);
        foreach (var type in new[]
        {
            typeof(Character), typeof(SpriteAnimationPlayer), typeof(SpriteAnimationMovement), typeof(SpriteAnimationDirection),
            typeof(SpriteAnimationRendering), typeof(ComponentFSM), typeof(IntentReceiver), typeof(CharacterStateManager),
            typeof(CharacterPhysicsRigidbodyState), typeof(CharacterPhysicsTargetState), typeof(CharacterPhysicsTargetForceFromTargetState),
            typeof(CharacterVisualTargetState), typeof(CharacterTargetSettings), typeof(CharacterMovementSettingsManager),
            typeof(CharacterInputObjectState), typeof(InputState), typeof(InputEventCollection), typeof(TalkingObject), typeof(CharacterPointingState),
            typeof(BoundsState), typeof(InputFeedback), typeof(GroupItem), typeof(Radius), typeof(DestroyState),
            typeof(CharacterStateIdle), typeof(CharacterStateJumpIntoHole),
        })
            prefab.AddComponent(type);
        prefab.GetComponent<CharacterInputObjectState>().rotationReferenceObject = prefab;
        FrameLoop.MakePrefab(prefab);
        prefab.SetActive(true);
        // Pooled copies are named "Walker" and kept under a new "Walkers" object.
        pool = new GameObjectPoolInstantiator { prefab = prefab, containerTransform = new GameObject("Walkers").transform, objectName = "Walker" };
    }

    /// <summary>
    /// A character's pooled body as its prefab holds it: the rigidbody, its collider and friction
    /// joint, which the physics object finds, and the input redirect.
    /// </summary>
    static GameObject PhysicsObjectPrefab()
    {
        // Built inactive so its components stay asleep until the body is complete and registered
        // with FrameLoop.
        var prefab = new GameObject("Physics Object");
        prefab.SetActive(false);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<CircleCollider2D>();
        prefab.AddComponent<FrictionJoint2D>();
        prefab.AddComponent<InputRedirect>();
        prefab.AddComponent<CharacterPhysicsObject>();
        FrameLoop.MakePrefab(prefab);
        prefab.SetActive(true);
        return prefab;
    }

    /// <summary>
    /// Sets the manager's instantiator for one representation: a pool of copies of the prefab.
    /// </summary>
    public static InstantiatorComponent Instantiator(string name, GameObject prefab)
    {
        // SqueezePrefab hands its prefab over inactive, so activating it here, after
        // FrameLoop.MakePrefab, is what makes created copies start active.
        FrameLoop.MakePrefab(prefab);
        prefab.SetActive(true);
        var instantiator = new GameObject(name);
        // The pool component sits beside the InstantiatorComponent on the same object, and only
        // the InstantiatorComponent is returned to be stored in the manager's field.
        instantiator.AddComponent<PoolInstantiatorComponent>();
        var component = instantiator.AddComponent<InstantiatorComponent>();
        component.prefab = prefab;
        component.objectName = name;
        return component;
    }

    /// <summary>
    /// Returns an animation with the given base name and that many empty frames, four by default;
    /// the squeeze character asks for 60.
    /// </summary>
    public static SpriteAnimation Animation(string name, int frames = 4)
    {
        var animation = ScriptableObject.CreateInstance<SpriteAnimation>();
        animation.baseName = name;
        for (int i = 0; i < frames; i++) animation.frames.Add(new SpriteAnimationFrame());
        return animation;
    }

    static GameObject InputObjectPrefab()
    {
        // Same pattern as the physics object, but with a box collider and a CharacterInputObject
        // instead of a circle, friction joint and physics object.
        var prefab = new GameObject("Input Object");
        prefab.SetActive(false);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<InputRedirect>();
        prefab.AddComponent<CharacterInputObject>();
        FrameLoop.MakePrefab(prefab);
        prefab.SetActive(true);
        return prefab;
    }

    /// <summary>
    /// Takes a walker from the pool at the given position with no rotation and forces its animation
    /// state machine into idle, so a spawned walker starts out standing.
    /// </summary>
    public static Character Spawn(Vector2 position)
    {
        var character = pool.Create(null, position, Quaternion.identity).GetComponent<Character>();
        character.animationFsm.SetStateByType<CharacterStateIdle>();
        return character;
    }
}

public class WorldHoleTests
{
    /// <summary>
    /// Builds a hole of radius 2 at the origin. It has a child animation player, a one-clip fall
    /// sound and a character group, plus the components that turn that group's members into
    /// rigidbodies for the hole effector.
    /// </summary>
    static GameObject Hole()
    {
        var hole = new GameObject("Hole");
        // Kept inactive until every component and reference below is set, then switched on at the
        // end.
        hole.SetActive(false);
        new GameObject("Hole Animation").AddComponent<SpriteAnimationPlayer>().transform.SetParent(hole.transform, false);
        var collider = hole.AddComponent<CircleCollider2D>();
        collider.radius = 2;
        var holeComponent = hole.AddComponent<Hole>();
        // The hole's physicsCollider is the same circle that gives the hole its radius of 2.
        holeComponent.physicsCollider = collider;
        holeComponent.fallHoleSound = ScriptableObject.CreateInstance<SoundDefinition>();
        // 4410 samples at 44100 Hz makes a 0.1 second mono clip.
        holeComponent.fallHoleSound.clips = new System.Collections.Generic.List<AudioClip> { AudioClip.Create("fall", 4410, 1, 44100, false) };
        hole.AddComponent<CharacterGroup>();
        hole.AddComponent<Rigidbody2DGroup>();
        hole.AddComponent<Rigidbody2DGroupFromCharacterGroup>();
        hole.AddComponent<HoleEffector2D>();
        hole.SetActive(true);
        return hole;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CharactersArePulledToTheHoleAndFallInAndAreCountedWhenFallingIsEnabled(bool fallInHoleEnabled)
    {
        // With falling enabled, the test expects the character to drop in, be deactivated and add
        // one end-of-fall to the counter. With it disabled, the character stays active and the
        // count stays 0; in both cases it must first be pulled in.
        Walkers.Start();
        var hole = Hole();
        var counter = new GameObject("Fall Count");
        counter.AddComponent<IntValue>();
        var count = counter.AddComponent<HoleFallCountToIntValue>();
        count.holeObject = hole;
        count.mode = HoleFallCountToIntValue.Mode.EndFall;
        var character = Walkers.Spawn(new Vector2(0, 5));
        // Membership in the hole's CharacterGroup is what feeds the character into the hole's
        // rigidbody group and so into its effector.
        CharacterGroupUtils.Add(hole.GetComponent<CharacterGroup>(), character);
        character.stateManager.fallInHoleEnabled = fallInHoleEnabled;
        // Tracks the closest approach to the hole's centre at the origin, sampled only while the
        // character is still active, since a fallen character is deactivated.
        float closest = float.MaxValue;
        for (int i = 0; i < 120; i++)
        {
            FrameLoop.Frame();
            if (character.gameObject.activeSelf) closest = Mathf.Min(closest, character.physicsPosition.magnitude);
        }

        // Pulled from 5 away until it touches the hole's collider (radius 2, its own 0.5).
        Assert.InRange(closest, 0, 2.51f);
        // EndFall mode counts a fall only once it has finished, so the count is 1 or 0 by the end
        // of the 120 frames.
        Assert.Equal(fallInHoleEnabled ? 1 : 0, counter.GetComponent<IntValue>().value);
        Assert.Equal(!fallInHoleEnabled, character.gameObject.activeSelf);
    }

    [Fact]
    public void ACharacterJumpingIntoAHoleWithItsCollisionsOffDoesNotPushOneItOverlaps()
    {
        // A character already jumping into a hole has its collisions off. The test expects a
        // second character spawned right on top of it not to be pushed, and the jumper to still be
        // in flight.
        Walkers.Start();
        var hole = Hole();
        // The hole is placed 20 units away so the jumper is still active when the six frames end.
        hole.transform.position = new Vector3(20, 0, 0);
        var jumping = Walkers.Spawn(Vector2.zero);
        CharacterPhysicsRigidbodyStateUtils.SetRadius(jumping.physicsRigidbodyState, jumping.radiusComponent, 0.5f);
        // One frame in idle passes before the jump state is set up and queued.
        FrameLoop.Frame();
        var jump = jumping.animationFsm.GetState<CharacterStateJumpIntoHole>();
        (jump.jumpMode, jump.targetHoleObject) = (JumpMode.FallPassive, hole);
        // The jump is queued as the next state, and the following frame runs before the second
        // character appears.
        jumping.animationFsm.nextState = jump;
        FrameLoop.Frame();
        // The two centres are 0.3 apart and each radius is 0.5, so the circles overlap by 0.7 and
        // any collision response would move the standing one.
        var standing = Walkers.Spawn(new Vector2(0.3f, 0));
        CharacterPhysicsRigidbodyStateUtils.SetRadius(standing.physicsRigidbodyState, standing.radiusComponent, 0.5f);
        for (int i = 0; i < 6; i++)
            FrameLoop.Frame();

        Assert.True(jumping.gameObject.activeSelf);
        // Three decimals: any push out of the overlap would shift x away from 0.3.
        Assert.Equal(0.3f, standing.physicsPosition.x, 3);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(12, false)]
    public void ADiveHoleOpensSwirlsTakesTheDiverAndClosesButIgnoresOnePassingBeyondItsView(float x, bool taken)
    {
        // With x 0 the diver falls through the hole's view, where the test expects the states
        // ReadyForInside, Inside, InsideCompletely, an opening past 0.9, a move into the taken
        // group and destruction. With x 12 the diver passes beside the hole, stays Outside and
        // leaves the hole undisturbed.
        Pipes.StartGame();
        var hole = new GameObject("Dive Hole");
        hole.AddComponent<CircleCollider2D>().isTrigger = true;
        // Rect(-3, -1, 6, 2) covers x from -3 to 3 and y from -1 to 1, so x 0 falls through it and
        // x 12 does not.
        hole.AddComponent<WorldRectangle>().rect = new Rect(-3, -1, 6, 2);
        hole.AddComponent<SimpleHoleContents>();
        hole.AddComponent<Spring1DComponent>();
        hole.AddComponent<SimpleHoleOpenIfObjectsAreNear>();
        hole.AddComponent<SimpleHoleOpenState>();
        hole.AddComponent<SimpleHoleTransform>();
        var takenGroup = new GameObject("Taken Divers");
        var handler = new GameObject("Hole Contents");
        handler.AddComponent<SimpleHoleTakeOverContents>().holeObject = hole;
        handler.GetComponent<SimpleHoleTakeOverContents>().holeCharactersGroup = takenGroup;
        handler.AddComponent<SimpleHoleDestroyContents>().holeObject = hole;
        var vortex = new GameObject("Vortex");
        vortex.AddComponent<ParticleSystem>();
        vortex.AddComponent<ParticleVortex>();
        vortex.AddComponent<SimpleHoleOpenToVortexStrength>().holeObject = hole;
        // Two seconds with nothing near let the hole settle at its resting openness of about 0.8
        // before the diver is made.
        FrameLoop.Seconds(2);
        var open = hole.GetComponent<SimpleHoleOpenState>();
        Assert.Equal(0.8f, open.holeOpenLerp, 0.05f);

        var diver = new GameObject("Diver");
        diver.transform.position = new Vector3(x, 5, 0);
        var body = diver.AddComponent<Rigidbody2D>();
        // With no gravity the diver moves straight down at 4 units per second from y 5.
        body.gravityScale = 0;
        body.velocity = new Vector2(0, -4);
        // Layer mask 1 selects layer 0, the default layer the hole's collider is on.
        diver.AddComponent<SimpleHoleSelector>().layerMask = 1;
        diver.AddComponent<SimpleHoleReference>();
        diver.AddComponent<SimpleHoleObjectState>();
        diver.AddComponent<SimpleHoleObjectStatePrecise>();
        diver.AddComponent<DiveCharacterRotationSpring>();
        var states = new System.Collections.Generic.List<SimpleHoleObjectState.State>();
        float widest = 0;
        bool takenOver = false;
        // Unity's bool conversion of a destroyed object is false, so the loop ends soon after the
        // diver is taken.
        for (int i = 0; i < 300 && diver; i++)
        {
            FrameLoop.Frame();
            widest = Mathf.Max(widest, open.holeOpenLerp);
            // The diver is only in the taken group between being reparented and being destroyed,
            // so each frame is checked and the result is or-ed in.
            takenOver |= diver && diver.transform.parent == takenGroup.transform;
            // Once the diver is gone its state is recorded as InsideCompletely, the last state a
            // taken diver is expected to reach.
            var state = diver ? diver.GetComponent<SimpleHoleObjectState>().state : SimpleHoleObjectState.State.InsideCompletely;
            // Only changes are appended, so the list is the sequence of distinct states. The Count
            // check adds the first state even when it equals the enum's default, which
            // LastOrDefault returns for an empty list.
            if (states.LastOrDefault() != state || states.Count == 0) states.Add(state);
        }

        Assert.Equal(!taken, (bool)diver);
        Assert.Equal(taken
            ? new[] { SimpleHoleObjectState.State.ReadyForInside, SimpleHoleObjectState.State.Inside, SimpleHoleObjectState.State.InsideCompletely }
            : new[] { SimpleHoleObjectState.State.Outside }, states);
        Assert.Equal(taken, widest > 0.9f);
        Assert.Equal(taken, takenOver);
        // Two seconds after the diver has passed, the hole is expected back at about 0.8, with the
        // vortex strength and the hole's scale following it.
        FrameLoop.Seconds(2);
        Assert.Equal(0.8f, open.holeOpenLerp, 0.05f);
        Assert.Equal(open.holeOpenLerp, vortex.GetComponent<ParticleVortex>().lerp, 0.01f);
        // Scale runs from 0.1 when closed to 1 when fully open, so an openness of 0.8 gives 0.1 +
        // 0.9 × 0.8 = 0.82.
        Assert.Equal(Mathf.Lerp(0.1f, 1, open.holeOpenLerp), hole.transform.localScale.x, 0.001f);
    }

    /// <summary>
    /// A squeeze character as its prefab holds it: the peeking animation on the root, and the body
    /// a player pulls, held in its hole by a spring and a slider, as a child.
    /// </summary>
    static GameObject SqueezePrefab()
    {
        var prefab = new GameObject("Squeeze Character");
        // Left inactive; Walkers.Instantiator activates it once it is registered.
        prefab.SetActive(false);
        prefab.AddComponent<SpriteAnimationPlayer>();
        prefab.AddComponent<SqueezeCharacter>();
        prefab.AddComponent<SqueezeCharacterAnimations>().squeeze = new System.Collections.Generic.List<SpriteAnimation> { Walkers.Animation("squeeze", 60) };
        prefab.AddComponent<SqueezeAnimationId>();
        prefab.AddComponent<SqueezePressure>();
        var anchor = new GameObject("Anchor");
        anchor.transform.SetParent(prefab.transform, false);
        var anchorBody = anchor.AddComponent<Rigidbody2D>();
        // The kinematic anchor stays where the prefab puts it and holds the body through the
        // spring and slider.
        anchorBody.isKinematic = true;
        var physics = new GameObject("Physics");
        physics.transform.SetParent(prefab.transform, false);
        // The body starts one unit above the anchor, sticking out of the wall.
        physics.transform.localPosition = new Vector3(0, 1, 0);
        var physicsBody = physics.AddComponent<Rigidbody2D>();
        physicsBody.gravityScale = 0;
        // Light enough that the pointer's pull, capped at 1000, outdoes the hole's spring.
        physicsBody.mass = 0.1f;
        physics.AddComponent<CircleCollider2D>();
        var spring = physics.AddComponent<SpringJoint2D>();
        spring.connectedBody = anchorBody;
        spring.autoConfigureDistance = false;
        // With autoConfigureDistance off and a rest length of 0, the spring pulls the body to the
        // anchor itself rather than keeping its starting distance of 1.
        spring.distance = 0;
        var slider = physics.AddComponent<SliderJoint2D>();
        slider.connectedBody = anchorBody;
        // An angle of 90 degrees makes the slider's axis vertical, so the body can only be pulled
        // up and down relative to the anchor.
        slider.angle = 90;
        physics.AddComponent<Grabbable>();
        physics.AddComponent<PhysicalGrabbable>();
        var input = prefab.AddComponent<SqueezeInput>();
        // SqueezeInput reads both the position and the collider from the same body.
        input.physicsSourceObject = physics;
        input.physicsColliderObject = physics;
        return prefab;
    }

    [Fact]
    public void SqueezeCharactersSpawnIntoWallHolesGetStuckAndPopOut()
    {
        // Three characters spawn in order into two holes 4 units apart. The first two fill the
        // holes' slots and the third is queued on hole 0. Pulling hole 1's body out and pushing it
        // back leaves it stuck, while pulling hole 0's body far down makes it pop out as a puppet
        // and hands its slot to the queued character.
        Pipes.StartGame();
        var manager = FirstInstance<CharacterManager>.Object;
        // Walkers.Start is not needed here, because only the squeeze instantiators are used, not
        // the walker pool.
        manager.squeezeInstantiator = Walkers.Instantiator("Squeeze", SqueezePrefab());
        var puppet = new GameObject("Squeeze Puppet");
        puppet.AddComponent<Rigidbody2D>();
        manager.squeezePuppetInstantiator = Walkers.Instantiator("Puppet", puppet);
        var wall = new GameObject("Wall");
        var group = wall.AddComponent<SqueezeHoleGroup>();
        wall.AddComponent<SqueezeHoleGroupPressure>();
        // Characters that fall out go here; the spawner below is pointed at the same object.
        group.fallingGroup = new GameObject("Out");
        var holes = Enumerable.Range(0, 2).Select(i =>
        {
            var hole = new GameObject("Hole " + i);
            hole.transform.SetParent(wall.transform, false);
            // Local x 0 and 4 for holes 0 and 1.
            hole.transform.localPosition = new Vector3(4 * i, 0, 0);
            hole.AddComponent<Slot>();
            hole.AddComponent<SqueezeAnimationId>();
            hole.AddComponent<IntValue>();
            hole.AddComponent<SpriteAnimationPlayer>();
            var squeezeHole = hole.AddComponent<SqueezeHole>();
            squeezeHole.wallToFlatAnim = new System.Collections.Generic.List<SpriteAnimation> { Walkers.Animation("wall-to-flat") };
            return squeezeHole;
        }).ToArray();
        var spawner = new GameObject("Spawner");
        var spawning = spawner.AddComponent<SqueezeHoleGroupSpawner>();
        spawning.holeGroup = wall;
        // InOrder fills hole 0 and then hole 1, and the third spawn becomes hole 0's next
        // character, as asserted below.
        spawning.mode = SqueezeHoleGroupSpawner.SelectMode.InOrder;
        // The test expects all three spawns to be used up within three frames.
        spawner.AddComponent<SpawnCount>().count = 3;
        spawner.AddComponent<SpawnGroupTarget>().targetGroupObject = group.fallingGroup;
        FrameLoop.Frames(3);

        var squeezed = holes.Select(h => h.GetComponent<Slot>().content).ToArray();
        Assert.All(squeezed, Assert.NotNull);
        var queued = holes[0].nextCharacter;
        Assert.NotNull(queued);
        Assert.Equal(0, spawner.GetComponent<SpawnCount>().count);
        // Follows a hole's slot content through its character wrapper to the current
        // representation, and returns the physics body its SqueezeInput reads.
        GameObject Body(SqueezeHole hole) => hole.GetComponent<Slot>().content.GetComponent<CharacterWrapper>().representation.GetComponent<SqueezeInput>().physicsSourceObject;
        // The pointer presses on a hole's body, then drags it, holding it until let go.
        var pointer = Vector2.zero;
        // Steps the pointer towards y by at most 0.3 per frame for 20 frames, up to 6 units,
        // keeping x. Once it reaches y it keeps the remaining frames running so the bodies can
        // settle.
        void MoveTo(float y)
        {
            for (int i = 0; i < 20; i++)
            {
                pointer = Vector2.MoveTowards(pointer, new Vector2(pointer.x, y), 0.3f);
                // The world point is turned into screen pixels with the main camera before it is
                // given to Input.
                Input.mousePosition = Camera.main.WorldToScreenPoint(pointer);
                FrameLoop.Frame();
            }
        }
        // Holds the pointer over the body for 20 frames before pressing, so the button goes down
        // with the pointer already resting on the body.
        void Press(SqueezeHole hole)
        {
            pointer = Body(hole).transform.position;
            MoveTo(pointer.y);
            Input.SetMouseButton(0, true);
        }

        Press(holes[1]);
        // Dragged down to -0.5 from about y 1, the body counts as out of its hole.
        MoveTo(-0.5f);
        var pulled = Body(holes[1]).transform.parent.GetComponent<SqueezeCharacter>();
        Assert.True(pulled.isOut);
        // Pulling hole 1 is expected to raise hole 0's spring anchor above 0.2 through the wall's
        // group pressure.
        Assert.True(Body(holes[0]).GetComponent<SpringJoint2D>().connectedAnchor.y > 0.2f);
        // Pushing back up to 2 puts the body back in its hole, where the hole then reports its
        // character stuck.
        MoveTo(2);
        Assert.False(pulled.isOut);
        Assert.True(holes[1].characterIsStuck);
        // Releases the button so the next Press starts a fresh grab.
        Input.SetMouseButton(0, false);

        Press(holes[0]);
        // Dragged down to -3, much further than before, hole 0's character pops out of the wall.
        MoveTo(-3);
        // The hole's IntValue is expected to count this one pop.
        Assert.Equal(1, holes[0].GetComponent<IntValue>().value);
        Assert.Equal("wall-to-flat", holes[0].GetComponent<SpriteAnimationPlayer>().currentAnim.baseName);
        // The character that popped out is now represented by the squeeze puppet.
        Assert.Equal(CharacterRepresentationType.SqueezePuppet, squeezed[0].GetComponent<CharacterWrapper>().representation.type);
        // The queued third character has taken hole 0's freed slot.
        Assert.Same(queued, holes[0].GetComponent<Slot>().content);
    }
}
