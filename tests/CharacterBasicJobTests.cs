/*
 * Runs character behaviour through whole frames and checks the outcome. Every test starts the
 * harness, directly or through HiHello, spawns characters into a group and adds an input scheme or
 * scene script. It then advances FrameLoop before and after driving the pointer with Tap or
 * Pointer. The asserts read the animation state machine's current state, the intent receiver's
 * current intent, positions, played sounds and the scheme's IntValue counter. Fixed frame counts
 * set how long each phase runs, and loops capped at 1500 frames wait for a FinishedState or an
 * intent instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterBasicJobTests
{
    /// <summary>
    /// After ten frames a freshly spawned character idles with the first stand animation and keeps
    /// a dynamic body with the default friction limit. It sits where it was spawned, alone in its
    /// group.
    /// </summary>
    [Fact]
    public void SpawnedCharacterStandsIdleWithItsBodyInPhysics()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var character = CharacterHarness.Spawn(group, new Vector2(2, 1));
        FrameLoop.Frames(10);

        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
        var stand = CharacterHarness.Manager.resources.standAnims[0];
        Assert.Same(stand, character.animationPlayer.currentAnim);
        // The shown sprite only has to belong to some frame of the stand animation, gathered
        // across every frame's sprite data, so the check holds whichever frame is current.
        Assert.Contains(character.animationPlayerRendering.renderers[0].sprite, stand.frames.SelectMany(f => f.spriteData).SelectMany(d => d.sprites));
        var physicsObject = character.physicsRigidbodyState.physicsObject;
        Assert.False(physicsObject.physicsRigidbody.isKinematic);
        Assert.Equal(CharacterPhysicsRigidbodyState.defaultMaxFrictionForce, physicsObject.frictionJoint.maxForce);
        // The collider OverlapPoint returns at the spawn point must be the character's effector
        // trigger itself.
        Assert.Same(physicsObject.effectorTriggerPhysicsObj, Physics2D.OverlapPoint(new Vector2(2, 1)));
        // The cast to Vector2 drops z, so only x and y are compared.
        Assert.Equal(new Vector2(2, 1), (Vector2)character.transform.position);
        Assert.Equal(new[] { character }, group.groupObjects);
    }

    /// <summary>
    /// A tap on the character under Input_LieOnClick makes it lie with the first lie animation
    /// stopped, its intent cleared and its body kinematic.
    /// </summary>
    [Fact]
    public void ClickedCharacterLiesDownAndIsCounted()
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1));
        var scheme = CharacterHarness.Scheme<Input_LieOnClick>();
        FrameLoop.Frames(10);

        // The tap lands half a unit above the spawn point, (2, 1.5) against (2, 1).
        CharacterHarness.Tap(new Vector2(2, 1.5f));
        FrameLoop.Frames(40);

        Assert.IsType<CharacterStateLie>(character.animationFsm.currentState);
        Assert.Same(CharacterHarness.Manager.resources.lieAnims[0], character.animationPlayer.currentAnim);
        Assert.False(character.animationPlayer.isPlaying);
        Assert.Null(character.intentReceiver.currentIntent);
        Assert.True(character.physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic);
        // The scheme's IntValue counts taps it acted on: one tap here gives 1, while the ignored
        // taps in TapOnACharacterInTheWrongStateIsIgnored leave 0.
        Assert.Equal(1, scheme.GetComponent<IntValue>().value);
        Assert.True(CharacterHarness.Played(scheme.GetComponent<InputFeedbackAudio>().soundDefinitions[0]));
    }

    /// <summary>
    /// A character spawned lying is stood up by a press under Input_GetUpIfLying, ending with the
    /// first stand animation and a dynamic body again.
    /// </summary>
    [Fact]
    public void PressedLyingCharacterGetsUp()
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1), s => s.AddComponent<CharacterSpawnSetting_State>().state = CharacterSpawnSetting_State.State.Lie);
        var scheme = CharacterHarness.Scheme<Input_GetUpIfLying>();
        FrameLoop.Frames(20);
        // Checked before the press, so the later idle state is known to come from it.
        Assert.IsType<CharacterStateLie>(character.animationFsm.currentState);

        CharacterHarness.Pointer(new Vector2(2, 1), true);
        // The idle intent is already set when Pointer returns, before any further frame runs; it
        // is cleared again once the character stands.
        Assert.IsType<CharacterIntent<IdleAction>>(character.intentReceiver.currentIntent);
        FrameLoop.Frames(40);

        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
        Assert.Null(character.intentReceiver.currentIntent);
        Assert.Same(CharacterHarness.Manager.resources.standAnims[0], character.animationPlayer.currentAnim);
        Assert.False(character.physicsRigidbodyState.physicsObject.physicsRigidbody.isKinematic);
        Assert.Equal(1, scheme.GetComponent<IntValue>().value);
    }

    /// <summary>
    /// With AutoLieDownUpdatableSceneScript aimed at the group and no input, both characters go
    /// from idle at ten frames to lying, stopped and without intent seventy frames in.
    /// </summary>
    [Fact]
    public void IdleCharactersLieDownByThemselves()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var characters = new[] { CharacterHarness.Spawn(group, new Vector2(-2, 0)), CharacterHarness.Spawn(group, new Vector2(2, 0)) };
        CharacterHarness.SceneObject<AutoLieDownUpdatableSceneScript>(s => s.groupTargetForAutoLieDown = group.gameObject);
        FrameLoop.Frames(10);
        Assert.All(characters, c => Assert.IsType<CharacterStateIdle>(c.animationFsm.currentState));

        FrameLoop.Frames(60);

        Assert.All(characters, c => Assert.IsType<CharacterStateLie>(c.animationFsm.currentState));
        Assert.All(characters, c => Assert.False(c.animationPlayer.isPlaying));
        Assert.All(characters, c => Assert.Null(c.intentReceiver.currentIntent));
    }

    /// <summary>
    /// Tapping a character held in a slot empties the slot and sends it walking; from x 3 it passes
    /// x 6 within 120 frames.
    /// </summary>
    [Fact]
    public void TappedCharacterLeavesItsSlotAndWalksAway()
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(3, 0));
        var slot = CharacterHarness.SceneObject<Slot>(s => s.content = character.gameObject);
        var scheme = CharacterHarness.Scheme<Input_LeaveAndRemoveFromSlot>();
        // The slot is moved under the new SlotGroup inside its setup callback, and that group
        // becomes the scheme's slotGroup.
        scheme.slotGroup = CharacterHarness.SceneObject<SlotGroup>(g => slot.transform.SetParent(g.transform));
        FrameLoop.Frames(10);

        CharacterHarness.Tap(new Vector2(3, 0.5f));
        FrameLoop.Frames(120);

        Assert.Null(slot.content);
        Assert.IsType<CharacterIntent<MoveDirectionAction>>(character.intentReceiver.currentIntent);
        Assert.IsType<CharacterStateWalkRun>(character.animationFsm.currentState);
        // The position string is the failure message, so a failed run shows where the character
        // ended.
        Assert.True(character.transform.position.x > 6, character.transform.position.ToString());
        Assert.Equal(1, scheme.GetComponent<IntValue>().value);
    }

    /// <summary>
    /// Setting the bool sends each member of the group away from the centre along its own side: the
    /// one at (-3, 0) past x -5, the one at (0, 3) past y 5.
    /// </summary>
    [Fact]
    public void EverybodyLeavesOutwardOnceTheBoolIsTrue()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var left = CharacterHarness.Spawn(group, new Vector2(-3, 0));
        var up = CharacterHarness.Spawn(group, new Vector2(0, 3));
        // A condition whose value stays false until the test sets it.
        var condition = CharacterHarness.SceneObject<DefaultBoolValue>(c => c.gameObject.AddComponent<BoolValue>());
        CharacterHarness.SceneObject<UpdatableSceneScript_LeaveIfBoolIsTrue>(s =>
        {
            s.boolValueObject = condition.gameObject;
            s.targetObject = group.gameObject;
            s.gameObject.AddComponent<GameSceneReference>();
            s.gameObject.AddComponent<GameSceneReferenceFindInParent>();
        });
        FrameLoop.Frames(30);
        // Thirty frames with the condition still false leave everyone idle, so the later walking
        // follows from setting it.
        Assert.All(group.groupObjects, c => Assert.IsType<CharacterStateIdle>(c.animationFsm.currentState));

        condition.isTrue = true;
        FrameLoop.Frames(90);

        Assert.All(group.groupObjects, c => Assert.IsType<CharacterStateWalkRun>(c.animationFsm.currentState));
        Assert.True(left.transform.position.x < -5, left.transform.position.ToString());
        Assert.True(up.transform.position.y > 5, up.transform.position.ToString());
        // xUnit's precision argument is a count of decimal places, so the scene angle must be 90
        // to three places.
        Assert.Equal(90f, SceneState_AngleUtils.GetAngle(CharacterHarness.Scene.gameObject), 3);
    }

    /// <summary>
    /// A character under DirectCharacterControl walks toward the pressed point and, after release,
    /// still reaches it and stops within one unit of (5, 2).
    /// </summary>
    [Fact]
    public void CharacterFollowsThePressedPointer()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var character = CharacterHarness.Spawn(group, Vector2.zero);
        CharacterHarness.SceneObject<DirectCharacterControl>(c => c.targetGroupObject = group.gameObject);
        FrameLoop.Frames(10);

        CharacterHarness.Pointer(new Vector2(5, 2), true);
        FrameLoop.Frames(40);
        Assert.IsType<CharacterStateWalkRun>(character.animationFsm.currentState);
        CharacterHarness.Pointer(new Vector2(5, 2), false);
        // The release came while it was still walking; these 150 frames show it reaching the point
        // and stopping.
        FrameLoop.Frames(150);

        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
        Assert.True(Vector2.Distance(character.transform.position, new Vector2(5, 2)) < 1, character.transform.position.ToString());
    }

    /// <summary>
    /// CharacterReplaceIdleSpawner replaces the group's idle characters with ones at the same
    /// places, each looking at the angle set on the spawner.
    /// </summary>
    [Fact]
    public void FinishedIdleCharactersRespawnInPlace()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        CharacterHarness.Spawn(group, new Vector2(-2, 0));
        CharacterHarness.Spawn(group, new Vector2(2, 0));
        CharacterHarness.SceneObject<CharacterReplaceIdleSpawner>(s =>
        {
            s.gameObject.AddComponent<SpawnGroupTarget>().targetGroupObject = group.gameObject;
            s.gameObject.AddComponent<SpawnInstantiatorReference>();
            s.gameObject.AddComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.WalkRun;
            s.gameObject.AddComponent<CharacterSpawnSetting_SetLookDirAngle>().angle = 90;
        });
        // Long enough for the pooled characters to be replaced twice.
        FrameLoop.Frames(30);

        // Positions are sorted by x before comparing, so the order of groupObjects after
        // replacement does not matter.
        Assert.Equal(new[] { new Vector2(-2, 0), new Vector2(2, 0) }, group.groupObjects.Select(c => (Vector2)c.transform.position).OrderBy(p => p.x));
        Assert.All(group.groupObjects, c => Assert.Equal(90f, c.animationPlayerDirection.lookDirectionAngle));
        Assert.All(group.groupObjects, c => Assert.True(c.gameObject.activeInHierarchy));
    }

    /// <summary>
    /// A lying character is swapped for a ragdoll launched upward, and a separate spawner puts a
    /// ragdoll into an empty group at its own position.
    /// </summary>
    [Fact]
    public void LyingCharacterBecomesARagdollAndARagdollRefillsAnEmptyGroup()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var character = CharacterHarness.Spawn(group, new Vector2(2, 1), s => s.AddComponent<CharacterSpawnSetting_State>().state = CharacterSpawnSetting_State.State.Lie);
        CharacterHarness.SceneObject<ReplaceLyingByRagdollSpawner>(s =>
        {
            s.groupObject = group.gameObject;
            // Velocity (0, 4) points straight up, which is why the ragdoll ends above the spawn
            // height of 1 while its x stays 2.
            s.gameObject.AddComponent<RagdollSpawnerSettings_LinearVelocity>().velocity = new Vector2(0, 4);
        });
        var emptyGroup = CharacterHarness.Group();
        var refill = CharacterHarness.SceneObject<RagdollCharacterSpawner>(s =>
        {
            s.targetGroup = emptyGroup.gameObject;
            s.minDelay = 1;
            s.transform.position = new Vector3(-3, 0, 0);
        });
        FrameLoop.Frames(30);
        // At thirty frames the refill spawner, with minDelay 1, has placed nothing yet; its
        // ragdoll is only checked after sixty more.
        Assert.Equal(0, emptyGroup.transform.childCount);

        FrameLoop.Frames(60);

        Assert.Empty(group.groupObjects);
        Assert.False(character.gameObject.activeInHierarchy);
        // Assert.Single fails unless exactly one body under the group has a name starting with
        // Ragdoll, and returns it; the name filter leaves other bodies out.
        var ragdoll = Assert.Single(group.GetComponentsInChildren<Rigidbody2D>().Where(b => b.name.StartsWith("Ragdoll")));
        Assert.True(ragdoll.position.y > 1, ragdoll.position.ToString());
        Assert.Equal(2, ragdoll.position.x, 3);
        var refilled = Assert.Single(emptyGroup.GetComponentsInChildren<Rigidbody2D>().Where(b => b.name.StartsWith("Ragdoll")));
        // The refill ragdoll appears at the spawner's own position, (-3, 0).
        Assert.Equal(new Vector2(-3, 0), refilled.position);
    }

    /// <summary>
    /// The HiHello scene: two characters 8 apart in a group the script greets with.
    /// </summary>
    static FinishedState HiHello(out Character left, out Character right)
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        left = CharacterHarness.Spawn(group, new Vector2(-4, 0));
        right = CharacterHarness.Spawn(group, new Vector2(4, 0));
        var script = CharacterHarness.SceneObject<UpdatableSceneScript_HiHello>(s =>
        {
            s.groupObject = group.gameObject;
            s.gameObject.AddComponent<GameSceneReference>();
            s.gameObject.AddComponent<GameSceneReferenceFindInParent>();
            // This FinishedState is returned, and the callers wait on its isFinished.
            s.gameObject.AddComponent<FinishedState>();
        });
        FrameLoop.Frames(10);
        return script.GetComponent<FinishedState>();
    }

    /// <summary>
    /// Tapping the left character starts the exchange; at the end the greeting keys are set, the
    /// tapped one lies, the hit sound has played and the scene angle is 180.
    /// </summary>
    [Fact]
    public void TappedCharacterGreetsAndTheOtherWalksOverPunchesItDownAndGreets()
    {
        var finished = HiHello(out var left, out var right);
        Assert.Equal(TalkingObject.State.Input, left.talkingObject.state);
        Assert.Equal(TalkingObject.State.Input, right.talkingObject.state);
        // Bubble x positions are screen coordinates: the left character's bubble must be in the
        // left half of the screen, the right one's in the right half.
        Assert.InRange(left.talkingObject.bubble.transform.position.x, 0, Screen.width / 2f);
        Assert.InRange(right.talkingObject.bubble.transform.position.x, Screen.width / 2f, Screen.width);

        CharacterHarness.Tap(new Vector2(-4, 0.5f));
        FrameLoop.Frame();
        // One frame after the tap only the tapped character talks, and the other has gone from
        // Input to Idle.
        Assert.Equal(TalkingObject.State.Talking, left.talkingObject.state);
        Assert.Equal(TalkingObject.State.Idle, right.talkingObject.state);
        // Runs at most 1500 frames, stopping once FinishedState reports finished; the assert below
        // fails if it never does.
        for (int i = 0; i < 1500 && !finished.isFinished; i++) FrameLoop.Frame();

        Assert.True(finished.isFinished);
        // Passing true makes GetComponentInChildren search inactive children too, so the text is
        // found even if its object is inactive.
        Assert.Equal("talk_hi", left.GetComponentInChildren<LocalizedText>(true).key);
        Assert.Equal("talk_hello", right.GetComponentInChildren<LocalizedText>(true).key);
        Assert.IsType<CharacterStateLie>(left.animationFsm.currentState);
        // Starting eight apart, ending closer than five shows the two came together.
        Assert.True(Vector2.Distance(left.transform.position, right.transform.position) < 5);
        Assert.True(CharacterHarness.Played(CharacterHarness.Manager.resources.punchHitSound));
        Assert.False(CharacterHarness.Played(CharacterHarness.Manager.resources.punchMissSound));
        // Precision 0 compares the angle rounded to whole degrees.
        Assert.Equal(180f, SceneState_AngleUtils.GetAngle(CharacterHarness.Scene.gameObject), 0);
    }

    /// <summary>
    /// Each case taps a character in a state the scheme does not act on: lie-on-click on a lying
    /// one, get-up on a standing one; nothing may change and the counter stays 0.
    /// </summary>
    [Theory]
    [InlineData(typeof(Input_LieOnClick), CharacterSpawnSetting_State.State.Lie, typeof(CharacterStateLie))]
    [InlineData(typeof(Input_GetUpIfLying), CharacterSpawnSetting_State.State.Idle, typeof(CharacterStateIdle))]
    public void TapOnACharacterInTheWrongStateIsIgnored(System.Type schemeType, CharacterSpawnSetting_State.State spawnState, System.Type state)
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1), s => s.AddComponent<CharacterSpawnSetting_State>().state = spawnState);
        // The non-generic Scheme overload takes the scheme type from the theory data.
        var scheme = CharacterHarness.Scheme(schemeType);
        FrameLoop.Frames(20);

        CharacterHarness.Tap(new Vector2(2, 1));
        FrameLoop.Frames(40);

        Assert.IsType(state, character.animationFsm.currentState);
        Assert.Null(character.intentReceiver.currentIntent);
        Assert.Equal(0, scheme.GetComponent<IntValue>().value);
    }

    /// <summary>
    /// With useDirection and directionAngle 90 the tapped character leaves straight up: x stays 3
    /// to one decimal place and y passes 2.
    /// </summary>
    [Fact]
    public void CharacterLeavesAlongTheSetDirectionAndFurtherTapsOnItAreIgnored()
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(3, 0));
        var scheme = CharacterHarness.Scheme<Input_LeaveAndRemoveFromSlot>();
        scheme.useDirection = true;
        scheme.directionAngle = 90;
        FrameLoop.Frames(10);

        CharacterHarness.Tap(new Vector2(3, 0.5f));
        FrameLoop.Frames(30);
        // The second tap follows the character, half a unit above wherever it is after 30 frames.
        CharacterHarness.Tap((Vector2)character.transform.position + new Vector2(0, 0.5f));
        FrameLoop.Frames(60);

        Assert.Equal(3, character.transform.position.x, 1);
        Assert.True(character.transform.position.y > 2, character.transform.position.ToString());
        // A counter of 1 after two taps shows the second tap was ignored.
        Assert.Equal(1, scheme.GetComponent<IntValue>().value);
    }

    /// <summary>
    /// With requireClickOnEmpty a press on the character leaves it idle and in place for 60 frames,
    /// while a later press on empty ground at (-4, 0) moves it past x -1.
    /// </summary>
    [Fact]
    public void WithRequireClickOnEmptyAPressOnTheCharacterDoesNotMoveIt()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var character = CharacterHarness.Spawn(group, Vector2.zero);
        CharacterHarness.SceneObject<DirectCharacterControl>(c =>
        {
            c.targetGroupObject = group.gameObject;
            c.requireClickOnEmpty = true;
        });
        FrameLoop.Frames(10);

        CharacterHarness.Pointer(new Vector2(0, 0.5f), true);
        FrameLoop.Frames(60);
        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
        Assert.Equal(Vector2.zero, (Vector2)character.transform.position);
        CharacterHarness.Pointer(new Vector2(0, 0.5f), false);

        CharacterHarness.Pointer(new Vector2(-4, 0), true);
        FrameLoop.Frames(60);
        Assert.True(character.transform.position.x < -1, character.transform.position.ToString());
    }

    /// <summary>
    /// The right character is moved to (9, 0) once the left one's punch begins, so the punch
    /// misses: the miss sound plays, the hit sound does not, and the right character stays idle.
    /// </summary>
    [Fact]
    public void HiHelloPunchMissesATargetFartherThanFiveUnits()
    {
        var finished = HiHello(out var left, out var right);
        CharacterHarness.Tap(new Vector2(4, 0.5f));
        // Advances frame by frame, at most 1500, until the left character's intent is a
        // PunchAction.
        for (int i = 0; i < 1500 && !(left.intentReceiver.currentIntent is CharacterIntent<PunchAction>); i++) FrameLoop.Frame();

        // The punched one is carried away before the blow lands.
        CharacterPhysicsRigidbodyStateUtils.ResetPosition(right.physicsRigidbodyState, right.outOfScreen, right.inputObjectState, new Vector2(9, 0));
        for (int i = 0; i < 1500 && !finished.isFinished; i++) FrameLoop.Frame();

        Assert.True(finished.isFinished);
        Assert.True(CharacterHarness.Played(CharacterHarness.Manager.resources.punchMissSound));
        Assert.False(CharacterHarness.Played(CharacterHarness.Manager.resources.punchHitSound));
        Assert.IsType<CharacterStateIdle>(right.animationFsm.currentState);
    }
}
