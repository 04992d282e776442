/*
 * Exercises the character system end to end: each test builds a scene through CharacterHarness
 * (directly or through the TwoDivers fixture), adds groups, spawners, input schemes and scene
 * objects, then advances time with FrameLoop.Frame or Frames and asserts on animation states,
 * sprite animations, physics bodies, group membership and played sounds. The static helpers at the
 * top assemble repeated fixtures so each test sets only the values it checks. Pointer and Tap
 * calls inject input between frames, so the frame counts between steps decide which transitions
 * have had time to happen before an assertion runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Holds no fields; every fixture lives in the harness scene and is reached only through the values
/// the helpers return or through scene searches such as FindObjectOfType.
/// </summary>
public class CharacterFallSwimJobTests
{
    /// <summary>
    /// A hole at (4, 0) and a trigger at (3, 4) sending the characters that run through it into
    /// the hole, only those of group when filtered.
    /// </summary>
    /// <summary>
    /// Starts the game with two divers spawned at x 0 and 4 into a group whose first diver the
    /// selector controls.
    /// </summary>
    static CharacterGroup TwoDivers()
    {
        // Start runs before anything else so the dive fill, the group and the spawners that follow
        // are all created in the new game; FillDive precedes the Dive spawns just as the other
        // Fill calls in this class precede their own representation types.
        CharacterHarness.Start();
        CharacterHarness.FillDive();
        var group = CharacterHarness.Group();
        // One spawner per x value, so the group receives two divers; the tests then index the
        // divers found in the group and expect the first one to be the enabled, controlled one.
        foreach (var x in new[] { 0f, 4f })
            CharacterHarness.Spawner<SpawnCharacterAtPosition>(group, s =>
            {
                // x is the foreach variable, which C# 5 and later captures fresh on each
                // iteration, so each lambda keeps its own value even if Spawner runs it later.
                s.transform.position = new Vector3(x, 0, 0);
                // The representation type goes on a component fetched with GetComponent rather
                // than added, so this line relies on the spawner object already carrying
                // CharacterRepresentationTypeComponent.
                s.GetComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.Dive;
            });
        // Both dive tests expect the selector targeting this group to enable exactly one diver
        // and, when that diver leaves the group, to hand control to the next.
        CharacterHarness.SceneObject<DiveControlledCharacterSelector>(s => s.targetGroupObject = group.gameObject);
        return group;
    }

    /// <summary>
    /// Returns the hole rather than the trigger because the tests read the hole's fall sound and
    /// count falls on the hole object; with filtered false the group is still stored but the filter
    /// is off.
    /// </summary>
    static Hole Hole(CharacterGroup group, bool filtered)
    {
        var hole = CharacterHarness.SceneObject<Hole>(h =>
        {
            // At (4, 0) the hole sits on the path of a character spawned at the origin walking at
            // angle 0, four units ahead of it.
            h.transform.position = new Vector3(4, 0, 0);
            // AddComponent gives a non-trigger circle collider, the solid body that keeps
            // characters not enabled for holes out of the hole in
            // CharactersNotEnabledForHolesOrOutsideTheTriggersGroupWalkPast.
            h.physicsCollider = h.gameObject.AddComponent<CircleCollider2D>();
            h.gameObject.AddComponent<Radius>().value = 7;
            h.idleAnimation = CharacterHarness.Anim("hole");
            h.fallHoleSound = CharacterHarness.Sound("fallHole");
            // SetParent with worldPositionStays false keeps the child's zero local position, so
            // the sprite sits at the hole instead of at the world origin.
            new GameObject("Hole Sprite").AddComponent<SpriteAnimationPlayer>().transform.SetParent(h.transform, false);
        });
        CharacterHarness.SceneObject<HoleRunTrigger>(t =>
        {
            // At (3, 4) the trigger lies on the path of a character spawned at (0, 4) walking
            // right, so that runner crosses it three units in and is sent into the hole with
            // JumpMode.Run.
            t.transform.position = new Vector3(3, 4, 0);
            // The box must be a trigger collider so walkers pass through it and raise trigger
            // events instead of being stopped by it.
            t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            t.hole = hole;
            // With the filter on, only members of groupFilter are sent in; the walk-past test
            // passes a fresh, empty group, so neither walker qualifies.
            t.useGroupFilter = filtered;
            t.groupFilter = group;
        });
        return hole;
    }

    /// <summary>
    /// count squeeze holes 3 apart in a hole group and a spawner sending spawnCount characters
    /// into them in turn.
    /// </summary>
    static SqueezeHole[] SqueezeHoles(int count, int spawnCount)
    {
        // A plain Transform object serves only as the parent the squeezed characters are moved
        // under; the pull-through test checks the wrapper's parent is this transform.
        var fallen = CharacterHarness.SceneObject<Transform>();
        var holes = CharacterHarness.SceneObject<SqueezeHoleGroup>(g => g.fallingGroup = fallen.gameObject);
        // Range yields 0 to count-1, so with count 3 the holes sit at local x 0, 3 and 6; ToArray
        // creates them now instead of each time the deferred query would be enumerated.
        var result = Enumerable.Range(0, count).Select(i => CharacterHarness.SceneObject<SqueezeHole>(h =>
        {
            // The parent is set before localPosition so the offset is measured from the hole
            // group, not from the world origin.
            h.transform.SetParent(holes.transform, false);
            h.transform.localPosition = new Vector3(i * 3, 0, 0);
            h.wallToFlatAnim = new System.Collections.Generic.List<SpriteAnimation> { CharacterHarness.Anim("wallToFlat") };
            // Slot holds the character spawned into the hole, IntValue is what the pull-through
            // test reads as 1 afterwards, and the sprite player is where wallToFlat plays.
            h.gameObject.AddComponent<Slot>();
            h.gameObject.AddComponent<SqueezeAnimationId>();
            h.gameObject.AddComponent<SpriteAnimationPlayer>();
            h.gameObject.AddComponent<IntValue>();
        })).ToArray();
        CharacterHarness.SceneObject<SqueezeHoleGroupSpawner>(s =>
        {
            s.holeGroup = holes.gameObject;
            // InOrder with spawnCount equal to count is what lets
            // SqueezeSpawnerFillsEachHoleInTurnAndAClosedHoleDropsTheOneStillInside expect every
            // slot filled, each at its own hole's position.
            s.mode = SqueezeHoleGroupSpawner.SelectMode.InOrder;
            s.gameObject.AddComponent<SpawnCount>().count = spawnCount;
            // The spawn target is a fresh group that isn't returned; callers reach the characters
            // through the holes' Slot.content instead.
            s.gameObject.AddComponent<SpawnGroupTarget>().targetGroupObject = CharacterHarness.Group().gameObject;
        });
        return result;
    }

    /// <summary>
    /// An action dropping the tapped character's group from the sky in a wave from the tap, started
    /// by a tap scheme that setup completes.
    /// </summary>
    static ActionState FallingWaveAction(System.Action<GameObject> setup)
    {
        // The wave object carries the falling behaviour, the list that collects reached positions
        // and the delay settings; the wave test expects a character half a unit from the tap to
        // fall within 10 frames and one about six units away only later.
        var wave = CharacterHarness.SceneObject<WaveComponent>(w =>
        {
            w.gameObject.AddComponent<Wave_Falling>();
            w.gameObject.AddComponent<Position2DList>();
            w.gameObject.AddComponent<WaveDelayFromPoint>().speed = 5;
        });
        // Tests read ActionTarget.targetObject, state, startCount and finishCount from this action
        // object, which is why the helper returns it rather than the scheme.
        var action = CharacterHarness.SceneObject<ActionState>(a =>
        {
            a.gameObject.AddComponent<ActionTarget>();
            a.gameObject.AddComponent<Position2D>();
            a.gameObject.AddComponent<Action_CreateWave>().waveObject = wave.gameObject;
        });
        CharacterHarness.SceneObject<Input_StartAction>(s =>
        {
            s.actionObject = action.gameObject;
            // useGroupAsTarget makes the tapped character's group the action target, which the
            // wave test checks with Assert.Same against the group object.
            s.useGroupAsTarget = true;
            // setup runs after the required fields are set, so callers can add LastInputTime or a
            // GroupFilter to the scheme's object.
            setup(s.gameObject);
        });
        return action;
    }

    /// <summary>
    /// The group takes its members from its children, which is why the swim tests count swimmers
    /// with GetComponentsInChildren on the pool; setup adds any per-test reaction or rectangle.
    /// </summary>
    static Rigidbody2DGroup SwimPool(System.Action<GameObject> setup) => CharacterHarness.SceneObject<Rigidbody2DGroup>(g =>
    {
        g.gameObject.AddComponent<Rigidbody2DGroupFromChildren>();
        setup(g.gameObject);
    });

    /// <summary>
    /// A swim spawner at position of count swimmers starting in state; with a scatter each one
    /// starts at a random point that far from the spawner.
    /// </summary>
    static DelayedSwimSpawner SwimSpawner(Rigidbody2DGroup pool, Vector2 position, int count, float delay, SwimCharacterState.State state, float scatter = 0) => CharacterHarness.SceneObject<DelayedSwimSpawner>(s =>
    {
        // The tests pass -1 to expect the whole count spent at once and 0.1 or 0.2 to expect one
        // swimmer per delay.
        s.delayBetweenSpawns = delay;
        s.transform.position = position;
        s.gameObject.AddComponent<SpawnCount>().count = count;
        s.gameObject.AddComponent<SpawnInstantiatorReference>();
        s.gameObject.AddComponent<SpawnGroupTarget>().targetGroupObject = pool.gameObject;
        s.gameObject.AddComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.Swim;
        s.gameObject.AddComponent<SwimCharacterSpawnSettings_State>().state = state;
        // Zero or negative scatter returns here, so the swimmers start at the spawner's position
        // with none of the reset components.
        if (scatter <= 0) return;
        s.gameObject.AddComponent<CharacterSpawnSetting_Reset>();
        s.gameObject.AddComponent<CharacterSpawnSetting_Reset_ModeWithOffset>();
        // The offset is the scatter distance and the randomized angle picks the direction, so the
        // start points depend on Random; the falling-swimmer test seeds it with InitState(3)
        // first.
        s.gameObject.AddComponent<CharacterSpawnSetting_Reset_Offset>().offset = scatter;
        s.gameObject.AddComponent<CharacterSpawnSetting_Reset_AngleRandomized>();
    });

    [Fact]
    public void SpawnerSendsItsCharacterFromTheResetPointBackToTheSpawnPosition()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var spawner = CharacterHarness.Spawner<SpawnCharacterAtPosition>(group, s =>
        {
            s.transform.position = new Vector3(2, 0, 0);
            s.gameObject.AddComponent<SpawnCount>().count = 1;
            s.gameObject.AddComponent<CharacterSpawnSetting_Reset>();
            s.gameObject.AddComponent<CharacterSpawnSetting_Reset_ModeWithOffset>();
            s.gameObject.AddComponent<CharacterSpawnSetting_Reset_Offset>().offset = 4;
            s.gameObject.AddComponent<CharacterSpawnSetting_Reset_MoveToSpawnPosAfterReset>();
        });
        FrameLoop.Frame();
        var character = Assert.Single(group.groupObjects);
        // Reset offset 4 from spawn x 2 gives x 2 - 4 = -2 on the first frame, checked to two
        // decimal places, with a move-target intent heading back.
        Assert.Equal(-2, character.visiblePosition.x, 2);
        Assert.IsType<CharacterIntent<MoveTargetAction>>(character.intentReceiver.currentIntent);

        // 200 frames give the four-unit walk back time to finish: the count is spent, the same
        // single member remains within 1 unit of (2, 0), its intent is cleared and it idles.
        FrameLoop.Frames(200);

        Assert.Equal(0, spawner.GetComponent<SpawnCount>().count);
        Assert.Equal(new[] { character }, group.groupObjects);
        Assert.True(Vector2.Distance(character.visiblePosition, new Vector2(2, 0)) < 1, character.visiblePosition.ToString());
        Assert.Null(character.intentReceiver.currentIntent);
        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
    }
    [Fact]
    public void GroupWrapsDestroysAdoptsAndSetsTheLayerOfItsMembers()
    {
        CharacterHarness.Start();
        // The 10 by 10 rectangle spans -5 to 5 on both axes and serves both as spawn bounds and as
        // the wrap rectangle.
        var bounds = CharacterHarness.SceneObject<WorldRectangle>(r => r.rect = new Rect(-5, -5, 10, 10));
        // Angle 0 walks right, so characters spawned at x 3 cross the right edge at x 5; the
        // wrapping group brings its member back on the left, the destroying group drops its own.
        System.Action<GameObject> walkOutRight = s =>
        {
            s.AddComponent<CharacterSpawnSetting_Bounds>().boundsObject = bounds.gameObject;
            s.AddComponent<CharacterSpawnSetting_MoveDir>().angle = 0;
        };
        var wrapping = CharacterHarness.Group();
        var wrap = CharacterHarness.SceneObject<CharacterGroupWrap>(w => { w.targetGroupObject = wrapping.gameObject; w.wrapRectangleObject = bounds.gameObject; });
        CharacterHarness.SceneObject<CharacterSetPhysicsLayerForGroup>(l =>
        {
            l.targetGroup = wrapping.gameObject;
            l.gameObject.AddComponent<CharacterPhysicsLayerComponent>().physicsLayer = CharacterPhysicsLayer.Layer2;
        });
        // The input state on the group records whether a member is pressed: pressing one unit
        // above the wrapper sets it, releasing at (-4, 4) clears it.
        wrapping.gameObject.AddComponent<CharacterGroupInputState>();
        var wrapper = CharacterHarness.Spawn(wrapping, new Vector2(3, 0), walkOutRight);
        var leaving = CharacterHarness.Group();
        leaving.gameObject.AddComponent<CharacterGroupDestroy>();
        var leaver = CharacterHarness.Spawn(leaving, new Vector2(3, 2), walkOutRight);
        // A group enabled over a character it holds adopts it.
        var first = CharacterHarness.Group();
        var adopted = CharacterHarness.Spawn(first, new Vector2(-3, -3));
        // Removing the character from first and then parenting it under a newly created group sets
        // up the adoption case; two frames later the new group is expected to list it.
        CharacterGroupUtils.Remove(first, adopted);
        var adopting = CharacterHarness.SceneObject<CharacterGroup>(g => adopted.transform.SetParent(g.transform));
        FrameLoop.Frames(2);
        Assert.Equal(new[] { adopted }, adopting.groupObjects);
        // The layer setter's Layer2 is expected to move the wrapper's physics object to the
        // PHYSICS2 Unity layer.
        Assert.Equal(LayerMask.NameToLayer("PHYSICS2"), wrapper.physicsRigidbodyState.physicsObject.gameObject.layer);

        CharacterHarness.Pointer(wrapper.visiblePosition + Vector2.up, true);
        Assert.True(wrapping.GetComponent<CharacterGroupInputState>().isPressed);
        CharacterHarness.Pointer(new Vector2(-4, 4), false);
        Assert.False(wrapping.GetComponent<CharacterGroupInputState>().isPressed);
        bool wrapped = false;
        // Polls at most 200 frames and stops on the first frame the wrap list holds the wrapper,
        // so the position check runs right after the wrap, before the wrapper walks back past x
        // -4.
        for (int i = 0; i < 200 && !wrapped; i++)
        {
            FrameLoop.Frame();
            wrapped = wrap.wrapped.Contains(wrapper);
        }

        Assert.True(wrapped);
        Assert.True(wrapper.visiblePosition.x < -4, wrapper.visiblePosition.ToString());
        Assert.Equal(new[] { wrapper }, wrapping.groupObjects);
        Assert.Empty(leaving.groupObjects);
        // The leaver is gone from its group and its object is inactive; the test checks
        // deactivation, not destruction.
        Assert.False(leaver.gameObject.activeInHierarchy);
    }
    [Fact]
    public void TalkingCharacterBoilsWithoutFeedbackUntilTheLineIsSaid()
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1));
        FrameLoop.Frames(10);

        // Saying talk_hi is expected to switch to the talking state, play the first stand boil
        // animation and hide input feedback; 300 frames later the line is over, the first stand
        // animation plays and feedback shows again.
        TalkingObjectUtils.Say(character.talkingObject, "talk_hi");
        FrameLoop.Frames(5);
        Assert.IsType<CharacterStateTalking>(character.animationFsm.currentState);
        Assert.Same(CharacterHarness.Manager.resources.standBoilAnims[0], character.animationPlayer.currentAnim);
        Assert.False(character.inputFeedback.showFeedback);
        FrameLoop.Frames(300);

        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
        Assert.Same(CharacterHarness.Manager.resources.standAnims[0], character.animationPlayer.currentAnim);
        Assert.True(character.inputFeedback.showFeedback);
    }
    [Fact]
    public void IdleCharacterPointsWithTheArmOnTheSideOfTheDirectionAndLowersIt()
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1));
        FrameLoop.Frames(10);

        // The test expects 45 degrees to pick the right arm and its pointing animation after 30
        // frames, and SetPointAtNothing to return to idle 30 frames after that.
        CharacterPointingStateUtils.SetPointAtDirection(character.pointingState, 45f);
        FrameLoop.Frames(30);
        var pointing = Assert.IsType<CharacterStatePointing>(character.animationFsm.currentState);
        Assert.Equal(CharacterStatePointing.Side.Right, pointing.currentSide);
        Assert.Same(pointing.rightSideData.pointingAnim, character.animationPlayer.currentAnim);
        CharacterPointingStateUtils.SetPointAtNothing(character.pointingState);
        FrameLoop.Frames(30);

        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
        Assert.Same(CharacterHarness.Manager.resources.standAnims[0], character.animationPlayer.currentAnim);
    }
    [Fact]
    public void SittingCharacterStandsUpAndWalksOffWhenSentAway()
    {
        CharacterHarness.Start();
        // The Sit spawn state starts the character seated on a kinematic body; the walk intent at
        // 3 units per second must stand it up and carry it from x 2 past x 3 within 60 frames.
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1), s => s.AddComponent<CharacterSpawnSetting_State>().state = CharacterSpawnSetting_State.State.Sit);
        FrameLoop.Frames(20);
        Assert.IsType<CharacterStateSitting>(character.animationFsm.currentState);
        Assert.Same(CharacterHarness.Manager.resources.sitAnims[0], character.animationPlayer.currentAnim);
        Assert.True(character.physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic);

        character.intentReceiver.Do(new CharacterIntent<MoveDirectionAction> { action = new MoveDirectionAction { targetVelocity = new Vector2(3, 0) } });
        FrameLoop.Frames(60);

        Assert.IsType<CharacterStateWalkRun>(character.animationFsm.currentState);
        Assert.True(character.visiblePosition.x > 3, character.visiblePosition.ToString());
    }
    [Fact]
    public void CharacterDropsFromTheSkyBouncesAndLies()
    {
        CharacterHarness.Start();
        CharacterHarness.FillFalling();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1), s => s.AddComponent<CharacterSpawnSetting_State>().state = CharacterSpawnSetting_State.State.FallFromSky);
        var fall = character.animationFsm.GetState<CharacterStateFallFromSky>();
        // The falling state owns a separate falling character object, fetched here before any
        // frame runs and expected to be released once the fall ends.
        var falling = fall.fallingCharacterObj.GetComponent<FallingCharacter>();
        var audio = falling.GetComponent<FallingCharacterAudio>();
        FrameLoop.Frames(5);
        Assert.IsType<CharacterStateFallFromSky>(character.animationFsm.currentState);
        Assert.Equal(FallingCharacter.State.Falling, falling.currentState);
        Assert.Null(character.animationPlayer.currentAnim);
        Assert.True(character.physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic);
        Assert.True(CharacterHarness.Played(audio.wooshSound));
        var shadow = falling.GetComponent<SpriteAnimationPlayer>();
        // The shadow's frame is sampled while the faller is still high; 40 frames later a larger
        // frame id shows the shadow changing as it descends, and the failure message adds the 1D
        // body position.
        int highFrame = shadow.currentFrameId;
        FrameLoop.Frames(40);
        Assert.True(shadow.currentFrameId > highFrame, shadow.currentFrameId + " " + falling.fallingObject.GetComponent<PhysicsBody1D>().position);

        // After 165 frames in all the faller has landed: impact played, falling object inactive
        // and dropped by the state, and the character lying at look angle 270 on a stopped lie
        // animation.
        FrameLoop.Frames(120);

        Assert.True(CharacterHarness.Played(audio.impactSound));
        Assert.False(falling.gameObject.activeInHierarchy);
        Assert.Null(fall.fallingCharacterObj);
        Assert.IsType<CharacterStateLie>(character.animationFsm.currentState);
        Assert.Equal(270f, character.animationPlayerDirection.lookDirectionAngle);
        Assert.Same(CharacterHarness.Manager.resources.lieAnims[0], character.animationPlayer.currentAnim);
        Assert.False(character.animationPlayer.isPlaying);
    }
    [Fact]
    public void CharactersFallIntoAHoleOrRunIntoItThroughItsTrigger()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var hole = Hole(group, false);
        var faller = CharacterHarness.Spawn(group, new Vector2(0, 0), s =>
        {
            s.AddComponent<CharacterSpawnSetting_MoveDir>().angle = 0;
            s.AddComponent<CharacterSpawnSetting_FallInHoleEnabled>().fallInHoleEnabled = true;
        });
        var runner = CharacterHarness.Spawn(group, new Vector2(0, 4), s => s.AddComponent<CharacterSpawnSetting_MoveDir>().angle = 0);
        // Local function creating one counter per mode on the hole; both must reach 2, one for
        // each character, when falls start and when they end.
        IntValue Count(HoleFallCountToIntValue.Mode mode) => CharacterHarness.SceneObject<HoleFallCountToIntValue>(c =>
        {
            c.holeObject = hole.gameObject;
            c.mode = mode;
            c.gameObject.AddComponent<IntValue>();
        }).GetComponent<IntValue>();
        var started = Count(HoleFallCountToIntValue.Mode.StartFall);
        var ended = Count(HoleFallCountToIntValue.Mode.EndFall);
        var modes = new System.Collections.Generic.Dictionary<Character, JumpMode>();
        // Runs until both jump modes are recorded or 300 frames pass; the 30 extra frames after it
        // let the jumps finish before the end-fall count and group removal are checked.
        for (int i = 0; i < 300 && modes.Count < 2; i++)
        {
            FrameLoop.Frame();
            foreach (var c in new[] { faller, runner })
                if (!modes.ContainsKey(c) && c.animationFsm.currentState is CharacterStateJumpIntoHole jump)
                {
                    // The ContainsKey test keeps the first observed mode, so the kinematic and
                    // input-collider asserts run once per character, on its first jumping frame.
                    modes[c] = jump.jumpMode;
                    Assert.True(c.physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic);
                    Assert.False(c.inputObjectState.inputColliderEnabled);
                }
        }
        FrameLoop.Frames(30);

        // The faller is enabled for holes and walks into the hole itself, giving FallPassive; the
        // runner on y 4 only crosses the trigger and gets Run.
        Assert.Equal(JumpMode.FallPassive, modes[faller]);
        Assert.Equal(JumpMode.Run, modes[runner]);
        Assert.Equal(2, started.value);
        Assert.Equal(2, ended.value);
        Assert.Empty(group.groupObjects);
        Assert.False(faller.gameObject.activeInHierarchy);
        Assert.True(CharacterHarness.Played(hole.fallHoleSound));
    }
    [Fact]
    public void PressedOrRectangleCoveredHeldCharactersAreReleasedIntoTheGroup()
    {
        CharacterHarness.Start();
        var held = CharacterHarness.Group();
        var free = CharacterHarness.Group();
        // Every held character spawns kinematic, so only a press or the auto-release rectangle can
        // free it.
        System.Action<GameObject> kinematic = s => s.AddComponent<CharacterSpawnSetting_IsKinematic>();
        var pressed = CharacterHarness.Spawn(held, new Vector2(2, 0), kinematic);
        var covered = CharacterHarness.Spawn(held, new Vector2(-3, 0), kinematic);
        var untouched = CharacterHarness.Spawn(held, new Vector2(0, 3), kinematic);
        var scheme = CharacterHarness.Scheme<Input_ReleaseKinematic>();
        scheme.gameObject.AddComponent<KinematicRelease>().targetGroup = free.gameObject;
        // The rectangle covers x -4 to -2 and y -1 to 1, so it contains the character at (-3, 0)
        // but neither (2, 0) nor (0, 3); that one is released within the first 10 frames.
        var rect = CharacterHarness.SceneObject<WorldRectangle>(r => r.rect = new Rect(-4, -1, 2, 2));
        CharacterHarness.SceneObject<Input_ReleaseKinematicWithRect>(r =>
        {
            r.autoReleaseRectangle = rect.gameObject;
            r.gameObject.AddComponent<KinematicRelease>().targetGroup = free.gameObject;
        });
        FrameLoop.Frames(10);
        Assert.Equal(new[] { covered }, free.groupObjects);

        // The press at (2, 0.5) lands on the character at (2, 0); after release it joins free
        // behind covered, matching the order in which the two were released.
        CharacterHarness.Pointer(new Vector2(2, 0.5f), true);
        FrameLoop.Frames(3);
        CharacterHarness.Pointer(new Vector2(2, 0.5f), false);
        FrameLoop.Frames(10);

        Assert.Equal(new[] { covered, pressed }, free.groupObjects);
        Assert.Equal(new[] { untouched }, held.groupObjects);
        // Released characters lose both the controlled-kinematic flag and the kinematic body and
        // end with input colliders off, while the untouched one stays kinematic.
        Assert.All(free.groupObjects, c => Assert.False(c.physicsRigidbodyState.isControlledKinematic));
        Assert.All(free.groupObjects, c => Assert.False(c.physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic));
        Assert.All(free.groupObjects, c => Assert.False(c.inputObjectState.inputColliderEnabled));
        Assert.True(untouched.physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic);
        Assert.True(CharacterHarness.Played(scheme.GetComponent<InputFeedbackAudio>().soundDefinitions[0]));
    }
    [Fact]
    public void TappedGroupDropsFromTheSkyInAWaveFromTheTapAndTheActionIdlesAgain()
    {
        CharacterHarness.Start();
        CharacterHarness.FillFalling();
        var group = CharacterHarness.Group();
        var near = CharacterHarness.Spawn(group, new Vector2(2, 0));
        var far = CharacterHarness.Spawn(group, new Vector2(-4, 0));
        // LastInputTime on the scheme records when the tap came, checked below as greater than
        // zero.
        var action = FallingWaveAction(s => s.AddComponent<LastInputTime>());
        var wave = action.GetComponent<Action_CreateWave>().waveObject.GetComponent<WaveComponent>();
        // The helper returns only the action, so the single Input_StartAction it created is found
        // by type.
        var scheme = Object.FindObjectOfType<Input_StartAction>();
        FrameLoop.Frames(10);

        CharacterHarness.Tap(new Vector2(2, 0.5f));
        // Ten frames after the tap the near character, half a unit from it, is already falling
        // while the far one at x -4 still idles; 80 more frames reach it too.
        FrameLoop.Frames(10);
        Assert.Equal(ActionState.State.Running, action.state);
        Assert.Same(group.gameObject, action.GetComponent<ActionTarget>().targetObject);
        Assert.True(scheme.GetComponent<LastInputTime>().lastInputTime > 0);
        Assert.IsType<CharacterStateFallFromSky>(near.animationFsm.currentState);
        Assert.IsType<CharacterStateIdle>(far.animationFsm.currentState);
        FrameLoop.Frames(80);

        Assert.IsType<CharacterStateFallFromSky>(far.animationFsm.currentState);
        // The wave's list holds both characters' positions, near first, then far.
        Assert.Equal(new[] { new Vector2(2, 0), new Vector2(-4, 0) }, wave.GetComponent<Position2DList>().positions.ToArray());
        // With the wave done the action is idle again with one start and one finish counted.
        Assert.Equal(ActionState.State.Idle, action.state);
        Assert.Equal(1, action.startCount);
        Assert.Equal(1, action.finishCount);
    }
    [Fact]
    public void SwipedFallingCharacterSlowsIsReleasedAndTheFinisherEndsTheFall()
    {
        CharacterHarness.Start();
        CharacterHarness.FillFallingInHole();
        var group = CharacterHarness.Group();
        // Two spawners at y 3: x -3 in Release mode and x 3 in Slowdown mode; sorting by x below
        // maps fallers[0] to the released one and fallers[1] to the swiped one whatever the spawn
        // order.
        foreach (var (x, mode) in new[] { (-3f, CharacterFallingInHole.Mode.Release), (3f, CharacterFallingInHole.Mode.Slowdown) })
            CharacterHarness.Spawner<SpawnCharacterAtPosition>(group, s =>
            {
                s.transform.position = new Vector3(x, 3, 0);
                s.GetComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.FallingInHole;
                s.gameObject.AddComponent<CharacterSpawnSetting_Falling_Mode>().mode = mode;
            });
        var scheme = CharacterHarness.Scheme<Input_FallingCharacters>();
        FrameLoop.Frame();
        var fallers = group.GetComponentsInChildren<CharacterFallingInHoleInputSwitch>().OrderBy(f => f.transform.position.x).ToArray();
        var (released, swiped) = (fallers[0].GetComponent<Rigidbody2D>(), fallers[1].GetComponent<Rigidbody2D>());
        Assert.Equal(CharacterFallingInHoleInputDir.Up, fallers[0].inputDir);
        Assert.Equal(CharacterFallingInHoleInputDir.Down, fallers[1].inputDir);

        var start = swiped.position;
        // Pointer samples at 0, 0.6, 1.2 and 1.8 units above the body make a 1.8 unit upward
        // swipe, ended by releasing at the start point.
        for (int i = 0; i < 4; i++)
            CharacterHarness.Pointer(start + Vector2.up * 0.6f * i, true);
        CharacterHarness.Pointer(start, false);
        Assert.Equal(CharacterFallingInHoleInputDir.Up, fallers[1].inputDir);
        // The swipe turns the slowdown faller Up with gravity scale 1 and drag 6, the released one
        // shows 4 and 12, the scheme counts one swipe and the swiped body spins.
        Assert.Equal((1f, 6f), (swiped.gravityScale, swiped.drag));
        Assert.Equal((4f, 12f), (released.gravityScale, released.drag));
        Assert.Equal(1, scheme.GetComponent<IntValue>().value);
        Assert.True(swiped.angularVelocity != 0);
        // 70 frames later the slowdown has run out: the faller is back to Down with gravity scale
        // 2 and drag 1.
        FrameLoop.Frames(70);
        Assert.Equal(CharacterFallingInHoleInputDir.Down, fallers[1].inputDir);
        Assert.Equal((2f, 1f), (swiped.gravityScale, swiped.drag));

        // The finishing line starts at the bottom of the view, below the slowly released one.
        var finisher = CharacterHarness.SceneObject<UpdatableSceneScript_FallingCharacterFinisher>(f =>
        {
            f.groupObject = group.gameObject;
            f.endInput = CharacterFallingInHoleInputDir.Down;
            f.gameObject.AddComponent<FloatValue>();
            f.gameObject.AddComponent<FinishedState>();
        });
        // Two frames after the finisher appears the released faller is set to its end input Down
        // with zero drag while the finisher isn't done; writing finishTime into its FloatValue
        // finishes it on the next frame.
        FrameLoop.Frames(2);
        Assert.Equal(CharacterFallingInHoleInputDir.Down, fallers[0].inputDir);
        Assert.Equal(0f, released.drag);
        Assert.False(finisher.GetComponent<FinishedState>().isFinished);
        finisher.GetComponent<FloatValue>().value = finisher.finishTime;
        FrameLoop.Frame();

        Assert.True(finisher.GetComponent<FinishedState>().isFinished);
    }
    [Fact]
    public void FirstDiverIsPulledTowardThePressedPointerAndGlidesOnWhenReleased()
    {
        var group = TwoDivers();
        // Progress is measured over distance 10 against a reference object whose target is set to
        // the first diver only once the divers exist.
        var progress = CharacterHarness.SceneObject<DiveProgress>(p =>
        {
            p.distance = 10;
            p.characterReferenceObject = CharacterHarness.SceneObject<GameObjectReference>().gameObject;
        });
        FrameLoop.Frames(5);
        var divers = group.GetComponentsInChildren<DiveControlledCharacter>(true);
        progress.characterReferenceObject.GetComponent<GameObjectReference>().targetObject = divers[0].gameObject;
        Assert.Equal(new[] { true, false }, divers.Select(d => d.enabled));
        var body = divers[0].GetComponent<Rigidbody2D>();

        // The press at (0, 8) lies straight above the first diver at x 0, pulling its body up
        // kinematically, while the second at x 4 stays at y 0.
        CharacterHarness.Pointer(new Vector2(0, 8), true);
        FrameLoop.Frames(20);
        Assert.True(body.isKinematic);
        Assert.True(body.position.y > 1, body.position.ToString());
        Assert.Equal(0, divers[1].GetComponent<Rigidbody2D>().position.y, 3);
        var animation = divers[0].GetComponent<DiveCharacterAnimationState>();
        Assert.Equal(DiveCharacterAnimationState.State.Push, animation.currentState);
        // After 20 frames the player may still be in the transition or already in the push loop,
        // so either name is accepted.
        Assert.Contains(divers[0].GetComponent<SpriteAnimationPlayer>().currentAnim.name, new[] { "dive glideToPush", "dive push" });
        Assert.True(progress.progress > 0.1f, progress.progress.ToString());
        CharacterHarness.Pointer(new Vector2(0, 8), false);
        FrameLoop.Frames(30);

        // Releasing hands the body back to physics still rising faster than 1 unit per second,
        // with the movement target off and the glide state on.
        Assert.False(body.isKinematic);
        Assert.True(body.velocity.y > 1, body.velocity.ToString());
        Assert.False(divers[0].GetComponent<DiveCharacterMovementTarget>().targetActive);
        Assert.Equal(DiveCharacterAnimationState.State.Glide, animation.currentState);
    }
    [Fact]
    public void SpawnedSwimmersFallInSwimArePlungedDiveAndReappear()
    {
        CharacterHarness.Start();
        CharacterHarness.FillSwim();
        // Seeding Random makes the scattered start points of the two swimmers repeatable between
        // runs.
        Random.InitState(3);
        var pool = SwimPool(g =>
        {
            g.AddComponent<SwimDivingReactionAppear>().waitTime = 0.5f;
            // The pool's rectangle covers x -6 to -4 and y -2 to 0; the diver is expected to
            // reappear inside it after the dive.
            g.AddComponent<WorldRectangle>().rect = new Rect(-6, -2, 2, 2);
        });
        // Two swimmers from (2, 0), 0.2 seconds apart, starting in Falling and scattered 3 units
        // from the spawner.
        var spawner = SwimSpawner(pool, new Vector2(2, 0), 2, 0.2f, SwimCharacterState.State.Falling, 3);
        var plunge = CharacterHarness.Scheme<Input_SwimPlunge>();
        var splashes = FirstInstance<SplashManager>.Object.container.transform;
        // After 60 frames both exist, the count is spent and both fall with inactive input
        // colliders; 60 more bring both into FallDive with one Splash each, and 150 more into
        // Swimming on swimIdle.
        FrameLoop.Frames(60);
        var swimmers = pool.GetComponentsInChildren<SwimCharacterState>();
        Assert.Equal(2, swimmers.Length);
        Assert.Equal(0, spawner.GetComponent<SpawnCount>().count);
        Assert.All(swimmers, s => Assert.Equal(SwimCharacterState.State.Falling, s.currentState));
        Assert.All(swimmers, s => Assert.False(s.GetComponent<SwimCharacterColliderReferences>().inputCollider.activeSelf));
        FrameLoop.Frames(60);
        Assert.All(swimmers, s => Assert.Equal(SwimCharacterState.State.FallDive, s.currentState));
        Assert.Equal(2, splashes.Cast<Transform>().Count(t => t.name.StartsWith("Splash")));
        FrameLoop.Frames(150);
        Assert.All(swimmers, s => Assert.Equal(SwimCharacterState.State.Swimming, s.currentState));
        Assert.All(swimmers, s => Assert.Equal("swimIdle", s.GetComponent<SwimCharacterAnimationTarget>().animationObject.GetComponent<SpriteAnimationPlayer>().currentAnim.name));

        var diver = swimmers[0];
        // Pressed at its edge, which only its input collider reaches.
        var edge = (Vector2)diver.transform.position + Vector2.right;
        CharacterHarness.Pointer(edge, true);
        FrameLoop.Frames(3);
        CharacterHarness.Pointer(edge, false);
        FrameLoop.Frames(10);
        Assert.Equal(SwimCharacterState.State.Diving, diver.currentState);
        Assert.Equal(SwimCharacterState.State.Swimming, swimmers[1].currentState);
        // The plunge scheme counts one input and one Plunge splash appears, while the other
        // swimmer keeps swimming.
        Assert.Equal(1, plunge.GetComponent<IntValue>().value);
        Assert.Single(splashes.Cast<Transform>(), t => t.name.StartsWith("Plunge"));
        FrameLoop.Frames(40);

        Assert.Equal(SwimCharacterState.State.Swimming, diver.currentState);
        Assert.True(new Rect(-6, -2, 2, 2).Contains(diver.transform.position), diver.transform.position.ToString());
    }
    [Fact]
    public void CharacterPulledThroughItsHoleBecomesAPuppetAndTheHoleIsFreed()
    {
        CharacterHarness.Start();
        CharacterHarness.FillSqueeze();
        // One hole and one spawned character, so the single slot holds the only squeezed
        // character.
        var hole = SqueezeHoles(1, 1)[0];
        FrameLoop.Frames(5);
        var wrapper = hole.GetComponent<Slot>().content.GetComponent<CharacterWrapper>();
        var squeeze = wrapper.representation.GetComponent<SqueezeCharacter>();
        var body = squeeze.GetComponent<SqueezeInput>().physicsSourceObject.GetComponent<Rigidbody2D>();
        Assert.Same(hole.group.fallingGroup.transform, wrapper.transform.parent);
        Assert.Equal(SqueezeCharacter.PositionInHole.Main, squeeze.positionInHole);
        Assert.True(body.GetComponent<Grabbable>().grabEnabled);
        Assert.Equal(0, squeeze.GetComponent<SpriteAnimationPlayer>().currentFrameId);

        // Press on the body, then drag down 0.3 units per step from y 0.7 for at most 40 steps,
        // stopping as soon as the representation turns from SqueezeCharacter into SqueezePuppet.
        CharacterHarness.Pointer(body.position, true);
        for (int i = 1; i <= 40 && wrapper.representation.type == CharacterRepresentationType.SqueezeCharacter; i++)
            CharacterHarness.Pointer(new Vector2(0, 1 - i * 0.3f), true);
        Assert.True(squeeze.wasOut);
        Assert.Equal(CharacterRepresentationType.SqueezePuppet, wrapper.representation.type);
        var puppet = wrapper.representation.GetComponent<Rigidbody2D>();
        // The puppet carries the downward drag as a negative y velocity.
        Assert.True(puppet.velocity.y < 0, puppet.velocity.ToString());
        CharacterHarness.Pointer(puppet.position, false);
        FrameLoop.Frames(2);

        // Two frames after release the slot is empty, the hole's counter reads 1, it plays
        // wallToFlat and the squeeze object is inactive.
        Assert.Null(hole.GetComponent<Slot>().content);
        Assert.Equal(1, hole.GetComponent<IntValue>().value);
        Assert.Equal("wallToFlat", hole.GetComponent<SpriteAnimationPlayer>().currentAnim.name);
        Assert.False(squeeze.gameObject.activeInHierarchy);
    }
    [Theory]
    [InlineData(-1f, 3)]
    [InlineData(0.1f, 1)]
    public void DelayedSwimSpawnerSpendsItsCountAtOnceOrOneByOne(float delay, int firstFrameCount)
    {
        CharacterHarness.Start();
        CharacterHarness.FillSwim();
        var pool = SwimPool(g => { });
        var spawner = SwimSpawner(pool, new Vector2(2, 0), 3, delay, SwimCharacterState.State.Swimming, 3);
        FrameLoop.Frames(2);
        Assert.Equal(firstFrameCount, pool.GetComponentsInChildren<SwimCharacterState>().Length);
        FrameLoop.Frames(60);

        Assert.Equal(3, pool.GetComponentsInChildren<SwimCharacterState>().Length);
        Assert.Equal(0, spawner.GetComponent<SpawnCount>().count);
    }
    [Fact]
    public void SwimmersTouchingAPlungeEffectorKickDiveAndGo()
    {
        CharacterHarness.Start();
        CharacterHarness.FillSwim();
        var pool = SwimPool(g => { });
        // Two swimmers six units apart with no delay and no scatter, so each starts exactly at its
        // spawner and only the one the effector is placed on is touched.
        SwimSpawner(pool, new Vector2(-3, 0), 1, -1, SwimCharacterState.State.Swimming);
        SwimSpawner(pool, new Vector2(3, 0), 1, -1, SwimCharacterState.State.Swimming);
        CharacterHarness.SceneObject<SwimDivingReactionDestroy>(d => d.targetObject = pool.gameObject);
        FrameLoop.Frames(5);
        var swimmers = pool.GetComponentsInChildren<SwimCharacterState>();
        Assert.All(swimmers, s => Assert.Equal(SwimCharacterState.State.Swimming, s.currentState));
        var kicked = swimmers[0];
        var physics = kicked.GetComponent<SwimCharacterPhysics>();
        CharacterHarness.SceneObject<SwimPlungeEffector>(e =>
        {
            e.transform.position = kicked.transform.position;
            e.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        });
        FrameLoop.Frames(3);
        Assert.Equal(SwimCharacterState.State.PrepareForDivingUp, kicked.currentState);
        // The kicked swimmer enters PrepareForDivingUp with a positive 1D body position; 40 frames
        // later its object is inactive while the other keeps swimming.
        Assert.True(physics.bodyState.position > 0, physics.bodyState.position.ToString());
        FrameLoop.Frames(40);

        Assert.False(kicked.gameObject.activeInHierarchy);
        Assert.True(swimmers[1].gameObject.activeInHierarchy);
        Assert.Equal(SwimCharacterState.State.Swimming, swimmers[1].currentState);
    }
    [Fact]
    public void CharactersNotEnabledForHolesOrOutsideTheTriggersGroupWalkPast()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        // The trigger filters for a fresh group holding neither walker, and the walker on y 0
        // lacks FallInHoleEnabled, so neither should end up in the hole.
        Hole(CharacterHarness.Group(), true);
        System.Action<GameObject> walkRight = s => s.AddComponent<CharacterSpawnSetting_MoveDir>().angle = 0;
        var walkers = new[] { CharacterHarness.Spawn(group, new Vector2(0, 0), walkRight), CharacterHarness.Spawn(group, new Vector2(0, 4), walkRight) };
        FrameLoop.Frames(200);

        // The one not enabled for holes meets the hole's solid collider and stays out of it; the
        // one outside the trigger's group walks past the trigger.
        Assert.All(walkers, c => Assert.IsType<CharacterStateWalkRun>(c.animationFsm.currentState));
        // Past x 5 means the walker on y 4 has walked beyond the hole at x 4, and both walkers
        // stay in the group.
        Assert.True(walkers[1].visiblePosition.x > 5, walkers[1].visiblePosition.ToString());
        Assert.Equal(2, group.groupObjects.Count);
    }
    [Fact]
    public void PressingAFreeCharacterReleasesNothing()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var free = CharacterHarness.Spawn(group, new Vector2(2, 0));
        var scheme = CharacterHarness.Scheme<Input_ReleaseKinematic>();
        scheme.gameObject.AddComponent<KinematicRelease>().targetGroup = CharacterHarness.Group().gameObject;
        FrameLoop.Frames(10);

        // Press and release with no frame between, on a character that isn't kinematic: it stays
        // in its group, its input collider stays on and no release sound plays.
        CharacterHarness.Pointer(new Vector2(2, 0.5f), true);
        CharacterHarness.Pointer(new Vector2(2, 0.5f), false);
        FrameLoop.Frames(5);

        Assert.Equal(new[] { free }, group.groupObjects);
        Assert.True(free.inputObjectState.inputColliderEnabled);
        Assert.False(CharacterHarness.Played(scheme.GetComponent<InputFeedbackAudio>().soundDefinitions[0]));
    }
    [Fact]
    public void AnEmptiedGroupIsRefilledOnceThroughItsSpawnCount()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        // The spawner's SpawnCount keeps its default value, and the group starts empty, so the
        // rule is expected to produce the first member within 5 frames.
        var spawner = CharacterHarness.Spawner<SpawnCharacterAtPosition>(group, s => s.gameObject.AddComponent<SpawnCount>());
        CharacterHarness.SceneObject<SetSpawnCountWhenGroupIsEmpty>(r => r.spawnerObject = spawner.gameObject);
        FrameLoop.Frames(5);
        var first = Assert.Single(group.groupObjects);

        // Removed from the group and destroyed, leaving it empty again; the rule is expected to
        // produce a different single member and leave the count at 0.
        CharacterGroupUtils.Remove(group, first);
        Object.Destroy(first.gameObject);
        FrameLoop.Frames(5);

        Assert.NotSame(first, Assert.Single(group.groupObjects));
        Assert.Equal(0, spawner.GetComponent<SpawnCount>().count);
    }
    [Fact]
    public void ControlPassesToTheNextDiverWhenTheFirstLeavesTheGroup()
    {
        var group = TwoDivers();
        FrameLoop.Frames(5);
        var divers = group.GetComponentsInChildren<DiveControlledCharacter>(true);
        CharacterHarness.Pointer(new Vector2(0, 8), true);
        FrameLoop.Frames(5);
        Assert.True(divers[0].GetComponent<Rigidbody2D>().isKinematic);

        // Reparenting the first diver to the scene root takes it out of the group while the
        // pointer is still pressed; it loses control and its pull, and the second diver takes over
        // kinematically.
        divers[0].transform.SetParent(CharacterHarness.Scene.transform);
        FrameLoop.Frames(5);

        Assert.False(divers[0].enabled);
        Assert.False(divers[0].GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(divers[0].GetComponent<DiveCharacterMovementTarget>().targetActive);
        Assert.True(divers[1].enabled);
        Assert.True(divers[1].GetComponent<Rigidbody2D>().isKinematic);
    }
    [Fact]
    public void LevelSpawnersFillTheirGroupAndSlotsAsTheLevelIsSetUpAndEntered()
    {
        // Both locals are assigned inside the level callback and read after Start returns, so the
        // callback must run during Start for the asserts to see them.
        CharacterGroup group = null;
        Slot[] slots = null;
        CharacterHarness.Start(CharacterHarness.Level1(scene =>
        {
            // Creates a named object under the scene root, then sets its world position after
            // SetParent.
            T Add<T>(Vector2 position) where T : Component
            {
                var go = new GameObject(typeof(T).Name);
                go.transform.SetParent(scene, false);
                go.transform.position = position;
                return go.AddComponent<T>();
            }
            group = Add<CharacterGroup>(Vector2.zero);
            void Spawner(Component spawner)
            {
                spawner.gameObject.AddComponent<SpawnInstantiatorReference>();
                spawner.gameObject.AddComponent<SpawnGroupTarget>().targetGroupObject = group.gameObject;
                spawner.gameObject.AddComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.WalkRun;
            }
            var fromPositions = Add<SpawnCharactersFromPositions_Setup>(new Vector2(-3, 0));
            Spawner(fromPositions);
            // The positions setup at (-3, 0) is expected to spawn two characters, both at its own
            // position.
            fromPositions.gameObject.AddComponent<SpawnCount>().count = 2;
            slots = new[] { Add<Slot>(new Vector2(3, 2)), Add<Slot>(new Vector2(3, -2)) };
            var inSlots = Add<SpawnCharacterInSlots_Setup>(Vector2.zero);
            Spawner(inSlots);
            inSlots.targetSlots = slots.Select(slot => slot.gameObject).ToList();
            var onEnter = Add<SpawnCharacterAtPosition>(new Vector2(0, 3));
            Spawner(onEnter);
            // The enter-scene setter gives the spawner at (0, 3) a count of 1 when the scene is
            // entered.
            var setCount = onEnter.gameObject.AddComponent<EnterScene_SetSpawnCount>();
            setCount.spawnCount = onEnter.gameObject.AddComponent<SpawnCount>();
            setCount.count = 1;
        }));

        // Two from positions, one per slot and one on entering: 2 + 2 + 1 = 5.
        Assert.Equal(5, group.groupObjects.Count);
        // Slot characters sit at x 3, so keeping x <= 0 leaves the other three, ordered by y: two
        // at (-3, 0), then (0, 3).
        Assert.Equal(new[] { new Vector2(-3, 0), new Vector2(-3, 0), new Vector2(0, 3) }, group.groupObjects.Select(c => c.visiblePosition).Where(p => p.x <= 0).OrderBy(p => p.y));
        Assert.All(slots, slot => Assert.Equal((Vector2)slot.transform.position, slot.content.GetComponent<Character>().visiblePosition));
    }
    [Fact]
    public void SpawnSettingsShapeTheCharacterSpawnedInARectangle()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var spawner = CharacterHarness.Spawner<SpawnCharacterInRectangle>(group, s =>
        {
            // The rectangle covers x -6 to -2 and y -4 to -1, and the single character must spawn
            // inside it.
            s.gameObject.AddComponent<WorldRectangle>().rect = new Rect(-6, -4, 4, 3);
            s.gameObject.AddComponent<SpawnCount>().count = 1;
            s.gameObject.AddComponent<CharacterSpawnSetting_PointInDirection>().angle = 45;
            s.gameObject.AddComponent<CharacterSpawnSetting_Radius>().radius = 1.2f;
            s.gameObject.AddComponent<CharacterSpawnSetting_PhysicsLayer>().physicsLayer = CharacterPhysicsLayer.Layer3;
            s.gameObject.AddComponent<CharacterSpawnSetting_DisablePhysicsCollider>();
            s.gameObject.AddComponent<CharacterSpawnSetting_InputColliderActive>().inputEnabled = false;
        });
        FrameLoop.Frames(30);

        Assert.Single(group.groupObjects);
        Assert.Equal(0, spawner.GetComponent<SpawnCount>().count);
        Assert.All(group.groupObjects, c => Assert.True(new Rect(-6, -4, 4, 3).Contains(c.visiblePosition), c.visiblePosition.ToString()));
        Assert.All(group.groupObjects, c => Assert.Equal(CharacterStatePointing.Side.Right, Assert.IsType<CharacterStatePointing>(c.animationFsm.currentState).currentSide));
        Assert.All(group.groupObjects, c => Assert.Equal(1.2f, c.radiusComponent.value));
        // With the physics collider disabled the body sits on PHYSICS_NOCOLLISION, while the
        // chosen Layer3 is kept as PHYSICS3 for the non-nocollision layer.
        Assert.All(group.groupObjects, c => Assert.Equal(LayerMask.NameToLayer("PHYSICS_NOCOLLISION"), c.physicsRigidbodyState.physicsObject.gameObject.layer));
        Assert.All(group.groupObjects, c => Assert.Equal(LayerMask.NameToLayer("PHYSICS3"), c.physicsRigidbodyState.unityPhysicsLayerExcludeNocollision));
        Assert.All(group.groupObjects, c => Assert.Null(c.inputObjectState.inputObject));
    }
    [Fact]
    public void SqueezeSpawnerFillsEachHoleInTurnAndAClosedHoleDropsTheOneStillInside()
    {
        CharacterHarness.Start();
        CharacterHarness.FillSqueeze();
        var holes = SqueezeHoles(3, 3);
        FrameLoop.Frame();
        var inside = holes.Select(h => h.GetComponent<Slot>().content).ToArray();
        Assert.All(inside, c => Assert.NotNull(c));
        Assert.Equal(holes.Select(h => (Vector2)h.transform.position), inside.Select(c => (Vector2)c.transform.position));

        // Unity's bool conversion is false for a destroyed object, so closing the first slot is
        // expected to destroy its character while the other two survive.
        holes[0].GetComponent<Slot>().isOpen = false;
        FrameLoop.Frames(5);

        Assert.False(inside[0]);
        Assert.True(inside[1] && inside[2]);
    }
    [Fact]
    public void TapsOutsideTheFilteredGroupOrWhileTheWaveRunsStartNoOtherWave()
    {
        CharacterHarness.Start();
        CharacterHarness.FillFalling();
        var group = CharacterHarness.Group();
        var member = CharacterHarness.Spawn(group, new Vector2(2, 0));
        CharacterHarness.Spawn(group, new Vector2(6, 4));
        var stranger = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(-4, 0));
        var action = FallingWaveAction(s => s.AddComponent<GroupFilter>().groupObject = group.gameObject);
        FrameLoop.Frames(10);

        // The stranger's group fails the GroupFilter, so tapping it leaves the action idle; the
        // second tap on member comes 2 frames after the first while the wave runs, and startCount
        // stays 1.
        CharacterHarness.Tap(new Vector2(-4, 0.5f));
        FrameLoop.Frames(2);
        Assert.Equal(ActionState.State.Idle, action.state);
        CharacterHarness.Tap(new Vector2(2, 0.5f));
        FrameLoop.Frames(2);
        CharacterHarness.Tap(new Vector2(2, 0.5f));
        FrameLoop.Frames(2);

        Assert.Equal(1, action.startCount);
        Assert.IsType<CharacterStateFallFromSky>(member.animationFsm.currentState);
        Assert.IsType<CharacterStateIdle>(stranger.animationFsm.currentState);
    }
    [Theory]
    [InlineData(true, typeof(CharacterStatePointing))]
    [InlineData(false, typeof(CharacterStateWalkRun))]
    public void TalkingCharacterBreaksOffToPointOrToStep(bool point, System.Type next)
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1));
        FrameLoop.Frames(10);
        TalkingObjectUtils.Say(character.talkingObject, "talk_hi");
        FrameLoop.Frames(5);
        Assert.IsType<CharacterStateTalking>(character.animationFsm.currentState);

        // Either pointing or a walk intent at 3 units per second ends the talking state within 20
        // frames, while the talking object still reports it is talking.
        if (point) CharacterPointingStateUtils.SetPointAtDirection(character.pointingState, 45f);
        else character.intentReceiver.Do(new CharacterIntent<MoveDirectionAction> { action = new MoveDirectionAction { targetVelocity = new Vector2(3, 0) } });
        FrameLoop.Frames(20);

        Assert.IsType(next, character.animationFsm.currentState);
        Assert.True(character.talkingObject.isTalking);
    }
    [Fact]
    public void FallingCharacterTakesOneSwipeDirectionAtMostEveryThirdOfASecond()
    {
        CharacterHarness.Start();
        CharacterHarness.FillFallingInHole();
        var group = CharacterHarness.Group();
        CharacterHarness.Spawner<SpawnCharacterAtPosition>(group, s =>
        {
            s.GetComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.FallingInHole;
            s.gameObject.AddComponent<CharacterSpawnSetting_Falling_Mode>().mode = CharacterFallingInHole.Mode.Release;
        });
        var scheme = CharacterHarness.Scheme<Input_FallingCharacters>();
        // Preferring None lets a held touch set the direction; a sound definition is appended to
        // the scheme's list alongside that preference.
        scheme.preferredInput = CharacterFallingInHoleInputDir.None;
        scheme.GetComponent<InputFeedbackAudio>().soundDefinitions.Add(CharacterHarness.Sound("none"));
        FrameLoop.Frame();
        var faller = group.GetComponentInChildren<CharacterFallingInHoleInputSwitch>();
        var body = faller.GetComponent<Rigidbody2D>();
        // direction 0 keeps all four samples on the body, while -1 drags 1.8 units down, as in the
        // swipe test above.
        void Swipe(float direction)
        {
            var start = body.position;
            for (int i = 0; i < 4; i++)
                CharacterHarness.Pointer(start + Vector2.up * direction * 0.6f * i, true);
            CharacterHarness.Pointer(start, false);
        }

        // Held still, the touch sets the preferred direction; a swipe at once after changes
        // nothing, one a third of a second later does.
        Swipe(0);
        Assert.Equal(CharacterFallingInHoleInputDir.None, faller.inputDir);
        Swipe(-1);
        Assert.Equal(CharacterFallingInHoleInputDir.None, faller.inputDir);
        FrameLoop.Frames(20);
        Swipe(-1);

        Assert.Equal(CharacterFallingInHoleInputDir.Down, faller.inputDir);
        // Two inputs counted: the held touch and the late swipe, while the early swipe is ignored.
        Assert.Equal(2, scheme.GetComponent<IntValue>().value);
    }
}
