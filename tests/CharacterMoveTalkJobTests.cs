/*
 * xUnit tests drive a Unity character scene through CharacterHarness and FrameLoop. Each test
 * builds a fresh scene and spawns characters into groups, then attaches an input scheme, a wave
 * action or a spawn setting. It then alternates simulated taps or pointer moves with runs of
 * frames. Assertions read state back from the characters (animation state machine, current
 * animation, pointing direction or target, talk request, intent, position) and from the scheme's
 * FinishedState, FloatValue or IntValue and the scene's saved angle. Static helpers build the
 * fixtures that several tests share, and most tests run frames after setup before their first
 * input.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test begins with CharacterHarness.Start, directly or through TwoDirLevel, and times its
/// checks by counting frames, so changing a duration in the tested components means changing the
/// frame counts here.
/// </summary>
public class CharacterMoveTalkJobTests
{
    /// <summary>
    /// Plays frames, noting each animation a character starts, in order.
    /// </summary>
    static List<SpriteAnimation> PlayedAnims(Character character, int frames)
    {
        // With frames at zero the loop doesn't run and the list comes back empty.
        var played = new List<SpriteAnimation>();
        for (int i = 0; i < frames; i++)
        {
            FrameLoop.Frame();
            var anim = character.animationPlayer.currentAnim;
            // The list records changes only: consecutive frames with the same animation add one
            // entry, while an animation that returns after another is added again, so A, A, B, A
            // gives A, B, A. LastOrDefault on the empty list gives null, so a null animation on
            // the first frame is not recorded.
            if (played.LastOrDefault() != anim) played.Add(anim);
        }
        return played;
    }

    /// <summary>
    /// An action that, once requested, sends a wave of kind T over the group's members.
    /// </summary>
    static ActionState WaveAction<T>(CharacterGroup group) where T : Component => CharacterHarness.SceneObject<ActionState>(a =>
    {
        // The wave lives on its own scene object holding a WaveComponent plus the T behaviour;
        // Action_CreateWave gets that GameObject, and the wave's kind is set only by T.
        a.gameObject.AddComponent<Action_CreateWave>().waveObject = CharacterHarness.SceneObject<WaveComponent>(w => w.gameObject.AddComponent<T>()).gameObject;
        // Targeting the group's object, not a single character, is what lets the wave reach every
        // member of the group.
        a.gameObject.AddComponent<ActionTarget>().targetObject = group.gameObject;
    });

    [Fact]
    public void WaveTargetsWalkToTheirScaledPositionWithStepsAndSounds()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var walk = CharacterHarness.StagedWalk();
        // Starting at x = 6, the character is expected to stop near (3, 0), so the move goes left;
        // the staged walk settings give the start, keep and stop animation stages checked below.
        var character = CharacterHarness.Spawn(group, new Vector2(6, 0), s => s.AddComponent<CharacterSpawnSetting_MovementSettings>().movementSettings = walk);
        var action = WaveAction<Wave_MoveToScaledPosition>(group);
        // These frames let the spawn settle before the request, which is the only thing that
        // triggers the wave.
        FrameLoop.Frames(10);

        action.state = ActionState.State.Requested;
        FrameLoop.Frames(10);
        Assert.IsType<CharacterStateWalkRun>(character.animationFsm.currentState);
        // An x velocity below -1 ten frames after the request shows the character already walking
        // toward lower x; the velocity is the failure message.
        Assert.True(character.physicsRigidbodyState.physicsObject.physicsRigidbody.velocity.x < -1, character.physicsRigidbodyState.physicsObject.physicsRigidbody.velocity.ToString());
        // Either foot may lead; the stages run speed-up, keep, slow-down, then stand.
        var stages = PlayedAnims(character, 200).Select(a => a.name.Replace("Left", "").Replace("Right", "")).Distinct();

        // Distinct keeps the order of first appearance, so this checks both that the four stages
        // occur and that they come in this order; stripping Left and Right turns walkStartLeft and
        // walkStartRight into one walkStart.
        Assert.Equal(new[] { "walkStart", "walk", "walkStop", "standAnims" }, stages);
        // The step sound of the shared sound manager list must have played during the walk.
        Assert.True(CharacterHarness.Played(FirstInstance<SaturatedSoundManagerList>.Object.stepPlayer.sound));
        // By the end of the 200 sampled frames the move is over: no intent is left and the state
        // machine is back to idle.
        Assert.Null(character.intentReceiver.currentIntent);
        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
        // 0.3 units is the tolerance around the expected stop at (3, 0); the position is the
        // failure message.
        Assert.True(Vector2.Distance(character.transform.position, new Vector2(3, 0)) < 0.3f, character.transform.position.ToString());
        // The request has been consumed, so the action is back to Idle.
        Assert.Equal(ActionState.State.Idle, action.state);
    }

    /// <summary>
    /// A scheme of type T that marks the scene finished and saves its angle to the scene it is in.
    /// </summary>
    static T FinishingScheme<T>(System.Action<T> setup = null) where T : Component => CharacterHarness.SceneObject<T>(s =>
    {
        // FinishedState is what the tests read to see whether the scene has ended.
        s.gameObject.AddComponent<FinishedState>();
        s.gameObject.AddComponent<GameSceneReference>();
        s.gameObject.AddComponent<GameSceneReferenceFindInParent>();
        // setup runs after the components are added, so it can configure the scheme alongside
        // them; a null setup is skipped.
        setup?.Invoke(s);
    });

    [Fact]
    public void TappedCharacterPointsOutwardSaysThisWayAndFinishesTheScene()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        // The expected angles in these tests match the direction of each character's position from
        // the origin: 90 for (0, 3) and 180 for (-3, 0).
        var character = CharacterHarness.Spawn(group, new Vector2(0, 3));
        CharacterHarness.Spawn(group, new Vector2(-3, 0));
        // The scheme is given the group here; the ThatWay test below passes no setup and sets no
        // group.
        var scheme = FinishingScheme<Input_ThisWay>(s => s.groupObject = group.gameObject);
        FrameLoop.Frames(10);

        // Taps in this file land half a unit above a character's position, here (0, 3) plus (0,
        // 0.5).
        CharacterHarness.Tap(new Vector2(0, 3.5f));
        FrameLoop.Frames(20);

        var pointing = Assert.IsType<CharacterStatePointing>(character.animationFsm.currentState);
        // The current animation must be the very pointing animation of the side the pointing state
        // chose, compared by reference.
        Assert.Same(CharacterPointingStateUtils.GetSideData(pointing, pointing.currentSide).pointingAnim, character.animationPlayer.currentAnim);
        Assert.Equal(90f, character.animationPlayerDirection.lookDirectionAngle, 3);
        Assert.Equal("talk_thisway", character.talkingObject.currentRequest.text);
        // While the line is still being spoken, the scene is not finished.
        Assert.False(scheme.GetComponent<FinishedState>().isFinished);
        // The line takes 2.6 s.
        FrameLoop.Frames(160);

        Assert.False(character.talkingObject.isTalking);
        // Finishing waits for the talking to end, and the saved scene angle equals the pointing
        // angle, 90.
        Assert.True(scheme.GetComponent<FinishedState>().isFinished);
        Assert.Equal(90f, SceneState_AngleUtils.GetAngle(CharacterHarness.Scene.gameObject), 3);
    }

    [Fact]
    public void ASecondCharacterSaysNoThatWayAndItsDirectionFinishesTheScene()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var first = CharacterHarness.Spawn(group, new Vector2(0, 3));
        var second = CharacterHarness.Spawn(group, new Vector2(-3, 0));
        // Unlike the ThisWay test, no setup is passed, so the scheme gets no group object.
        var scheme = FinishingScheme<Input_ThatWay>();
        FrameLoop.Frames(10);

        CharacterHarness.Tap(new Vector2(0, 3.5f));
        FrameLoop.Frames(20);
        Assert.Equal("talk_thisway", first.talkingObject.currentRequest.text);
        // Ignored while the first one talks.
        CharacterHarness.Tap(new Vector2(-3, 0.5f));
        FrameLoop.Frames(160);
        // After the long wait the second character is still silent, which shows the earlier tap
        // was dropped, not queued.
        Assert.False(second.talkingObject.isTalking);
        // The first character stays in the pointing state after its line ends.
        Assert.IsType<CharacterStatePointing>(first.animationFsm.currentState);

        // The same tap, now made with nobody talking, is taken.
        CharacterHarness.Tap(new Vector2(-3, 0.5f));
        FrameLoop.Frames(20);
        Assert.Equal("talk_nothatway", second.talkingObject.currentRequest.text);
        Assert.IsType<CharacterStatePointing>(second.animationFsm.currentState);
        // 180 degrees points left, away from the origin as seen from (-3, 0).
        Assert.Equal(180f, second.animationPlayerDirection.lookDirectionAngle, 3);
        FrameLoop.Frames(160);

        Assert.True(scheme.GetComponent<FinishedState>().isFinished);
        // The scene saves the second character's direction, 180, not the first one's 90.
        Assert.Equal(180f, SceneState_AngleUtils.GetAngle(CharacterHarness.Scene.gameObject), 3);
    }

    [Fact]
    public void YouDoItChainPointsTheNearestAtTheTargetUntilNobodyIsLeft()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        // The target is at (3, 0); near at (3, -3) is 3 from it and far at (6, -3) is about 4.24,
        // so near is chosen before far.
        var first = CharacterHarness.Spawn(group, new Vector2(0, 0));
        var target = CharacterHarness.Spawn(group, new Vector2(3, 0));
        var near = CharacterHarness.Spawn(group, new Vector2(3, -3));
        var far = CharacterHarness.Spawn(group, new Vector2(6, -3));
        var scheme = CharacterHarness.Scheme<Input_PointToClosest>();
        // FinishedState is added to the scheme's own object afterwards so the test can read the
        // finish.
        scheme.gameObject.AddComponent<FinishedState>();
        FrameLoop.Frames(10);

        // Every tap in this test hits the target at (3, 0).
        CharacterHarness.Tap(new Vector2(3, 0.5f));
        FrameLoop.Frames(2);
        Assert.Equal("talk_youdoit", first.talkingObject.currentRequest.text);
        Assert.Same(target.gameObject, first.pointingState.pointAtTarget);
        // No frames run between these taps; the test expects each tap to hand the pointing on at
        // once, to the nearest character not yet pointing.
        CharacterHarness.Tap(new Vector2(3, 0.5f));
        Assert.Same(target.gameObject, near.pointingState.pointAtTarget);
        CharacterHarness.Tap(new Vector2(3, 0.5f));
        Assert.Same(target.gameObject, far.pointingState.pointAtTarget);
        FrameLoop.Frames(20);
        // The last character to join, far, says talk_yes.
        Assert.Equal("talk_yes", far.talkingObject.currentRequest.text);
        Assert.All(new[] { first, near, far }, c => Assert.IsType<CharacterStatePointing>(c.animationFsm.currentState));
        // Angles run from each pointer to the target: (0, 0) to (3, 0) is 0 degrees, and (3, -3)
        // to (3, 0) is 90.
        Assert.Equal(0f, first.animationPlayerDirection.lookDirectionAngle, 3);
        Assert.Equal(90f, near.animationPlayerDirection.lookDirectionAngle, 3);

        // With nobody left to point, tapping the target makes it answer and, once its line is
        // spoken, finishes the scene.
        CharacterHarness.Tap(new Vector2(3, 0.5f));
        FrameLoop.Frames(2);
        Assert.Equal("talk_alright", target.talkingObject.currentRequest.text);
        FrameLoop.Frames(160);
        Assert.True(scheme.GetComponent<FinishedState>().isFinished);
    }

    /// <summary>
    /// Starts with a level of two characters, at x = -3 and 3, that setup (given the scene and the
    /// group) prepares, and a TScheme that finishes the scene and writes the majority side.
    /// </summary>
    static TScheme TwoDirLevel<TScheme>(System.Action<GameObject, GameObject> setup, out CharacterGroup group) where TScheme : Component
    {
        // scheme and levelGroup are filled inside the level callback; the test expects Start to
        // run that callback before returning, or both would still be null when returned.
        TScheme scheme = null;
        CharacterGroup levelGroup = null;
        CharacterHarness.Start(CharacterHarness.Level(new[] { new Vector2(-3, 0), new Vector2(3, 0) }, (scene, g) =>
        {
            levelGroup = g;
            // setup runs first, so scene components such as the initial pointing setup exist
            // before the input object is made.
            setup(scene, g.gameObject);
            var input = new GameObject("Input");
            // SetParent with false keeps the local transform and makes the input object a child of
            // the scene.
            input.transform.SetParent(scene.transform, false);
            // FinishedState and FloatValue are added before TScheme so they are already on the
            // object when the scheme component arrives; the tests read the finish and the saved
            // value from them.
            input.AddComponent<FinishedState>();
            input.AddComponent<FloatValue>();
            scheme = input.AddComponent<TScheme>();
        }));
        // The out parameter is set only after Start, since a lambda can't assign an out parameter.
        group = levelGroup;
        return scheme;
    }

    [Fact]
    public void ArgumentEndsWhenTheAnnoyingOneIsTapped()
    {
        var scheme = TwoDirLevel<Input_TwoDirPointing>((scene, g) => scene.AddComponent<Setup_TwoDirScene>().groupObject = g, out var group);
        // Index 0 is taken as the left character and 1 as the right one; the taps at x = -3 and 3
        // below rely on that order.
        var left = group.groupObjects[0];
        var right = group.groupObjects[1];
        // Each character starts pointing away from the other: the left one left and the right one
        // right.
        Assert.Equal(new[] { Vector2.left, Vector2.right }, group.groupObjects.Select(c => c.pointingState.pointAtDirection));
        Assert.All(group.groupObjects, c => Assert.IsType<CharacterStatePointing>(c.animationFsm.currentState));

        // The tapped one turns, and the group agrees.
        CharacterHarness.Tap(new Vector2(-3, 0.5f));
        FrameLoop.Frames(20);
        Assert.Equal(Vector2.right, left.pointingState.pointAtDirection);
        Assert.Equal("talk_thisway", left.talkingObject.currentRequest.text);
        // Angle 0 points right.
        Assert.Equal(0f, left.animationPlayerDirection.lookDirectionAngle, 3);
        // After the delay the other one turns back and argues.
        FrameLoop.Frames(80);
        Assert.Equal(Vector2.left, right.pointingState.pointAtDirection);
        Assert.Equal("talk_nothatway", right.talkingObject.currentRequest.text);
        // The scheme's FloatValue now reads 180, the left direction.
        Assert.Equal(180f, scheme.GetComponent<FloatValue>().value, 3);
        FrameLoop.Frames(190);

        // Tapping the right one, which argued, makes it say the agreeing line and turn right too.
        CharacterHarness.Tap(new Vector2(3, 0.5f));
        FrameLoop.Frames(20);
        Assert.Equal("talk_alrightthisway", right.talkingObject.currentRequest.text);
        Assert.Equal(Vector2.right, right.pointingState.pointAtDirection);
        // The scene finishes only after this line has been spoken.
        Assert.False(scheme.GetComponent<FinishedState>().isFinished);
        FrameLoop.Frames(240);

        Assert.True(scheme.GetComponent<FinishedState>().isFinished);
        // With both pointing right, the saved value is 0.
        Assert.Equal(0f, scheme.GetComponent<FloatValue>().value, 3);
    }

    [Fact]
    public void PressedCharacterFartsAndTheEffectGoesOnceItHasEnded()
    {
        CharacterHarness.Start();
        // The effect instantiator is set before the character is spawned and the scheme is added.
        CharacterHarness.Manager.fartInstantiator = CharacterHarness.EffectInstantiator("fart");
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 1));
        // Farter holds the live effect in instance, which the checks below read.
        var farter = character.gameObject.AddComponent<Farter>();
        CharacterHarness.SceneObject<Input_Fart>();
        FrameLoop.Frames(10);

        var effects = CharacterHarness.Manager.fartInstantiator.transform;
        // Live counts the effects alive under the instantiator by their SoundSource components,
        // recounting on each call.
        int Live() => effects.GetComponentsInChildren<SoundSource>().Length;

        CharacterHarness.Tap(new Vector2(2, 1.5f));
        // The tap creates the effect with no frame run, and places it at the character's position
        // (2, 1), not at the tap point (2, 1.5).
        Assert.True(farter.instance && farter.instance.activeInHierarchy);
        Assert.Equal(new Vector2(2, 1), (Vector2)farter.instance.transform.position);
        Assert.True(CharacterHarness.Played(farter.instance.GetComponent<SoundSource>().soundDefinition));
        FrameLoop.Frames(30);
        // A second press replaces the live effect.
        CharacterHarness.Tap(new Vector2(2, 1.5f));
        // The second press, 30 frames in, leaves one live effect, not two.
        Assert.Equal(1, Live());
        FrameLoop.Frames(30);
        Assert.NotNull(farter.instance);

        FrameLoop.Frames(40);
        // The effect is still present 30 frames after the second press and gone 40 frames later,
        // so it ends between 30 and 70 frames after it starts.
        Assert.Null(farter.instance);
        Assert.Equal(0, Live());

        // A live effect goes with a character that goes away.
        CharacterHarness.Tap(new Vector2(2, 1.5f));
        Assert.Equal(1, Live());
        // Deactivating the character is how going away is simulated; one frame is enough for its
        // effect to be removed.
        character.gameObject.SetActive(false);
        FrameLoop.Frame();
        Assert.Equal(0, Live());
    }

    /// <summary>
    /// Gives the manager a scale of looping tones and a note instantiator, and spawns two singers
    /// into the group, at x = -2 and 2.
    /// </summary>
    static Singer[] Singers(CharacterGroup group)
    {
        var manager = CharacterHarness.Manager;
        // A fresh SoundScale instance replaces whatever scale the manager had.
        manager.soundScale = ScriptableObject.CreateInstance<SoundScale>();
        // Three tones, First, Third and Fifth, each with a sound named after its pitch.
        manager.soundScale.tones = new[] { TonePitch.First, TonePitch.Third, TonePitch.Fifth }.Select(p => new Tone { tonePitch = p, sound = CharacterHarness.Sound(p.ToString()) }).ToList();
        // Looping keeps a tone playing until it is stopped, so soundInstance stays alive while the
        // singer sings.
        manager.soundScale.tones.ForEach(t => t.sound.loop = true);
        manager.singInstantiator = CharacterHarness.ManagerInstantiator("note");
        // Each singer is a spawned character with a Singer added, and the array follows the
        // position order: -2, then 2.
        return new[] { new Vector2(-2, 0), new Vector2(2, 0) }.Select(p => CharacterHarness.Spawn(group, p).gameObject.AddComponent<Singer>()).ToArray();
    }

    [Fact]
    public void TouchedCharactersSingTheNextToneUntilTheResetDelay()
    {
        CharacterHarness.Start();
        var manager = CharacterHarness.Manager;
        var group = CharacterHarness.Group();
        var singers = Singers(group);
        var scheme = CharacterHarness.SceneObject<Input_Sing>(s =>
        {
            // The sequence and LastInputTime sit on the scheme's own object, which is the object
            // the reset below is given as its input source.
            s.gameObject.AddComponent<SingSequenceState>().sequence = ScriptableObject.CreateInstance<SingSequence>();
            s.gameObject.AddComponent<LastInputTime>();
        });
        CharacterHarness.SceneObject<SingResetAfterDelay>(r =>
        {
            r.inputSource = scheme.gameObject;
            r.groupObject = group.gameObject;
        });
        FrameLoop.Frames(10);

        // The mouse is over each singer before it is pressed.
        foreach (var singer in singers)
        {
            // The pointer moves over the singer without pressing first, and the tap then follows
            // at the same point, half a unit above it.
            CharacterHarness.Pointer(singer.transform.position + Vector3.up / 2, false);
            CharacterHarness.Tap(singer.transform.position + Vector3.up / 2);
        }
        FrameLoop.Frames(30);

        // Tones follow tap order: the first singer touched gets Third and the second gets Fifth.
        Assert.Equal(new[] { TonePitch.Third, TonePitch.Fifth }, singers.Select(s => s.tonePitch));
        Assert.All(singers, s => Assert.True(s.isSinging));
        // Each live sound plays the scale's sound for that singer's tone.
        Assert.All(singers, s => Assert.Same(manager.soundScale.GetTone(s.tonePitch).sound, s.soundInstance.definition));
        Assert.All(singers, s => Assert.True(s.soundInstance.isAlive));
        // The note visual sits exactly on its singer.
        Assert.All(singers, s => Assert.Equal(s.transform.position, s.visualInstance.transform.position));
        Assert.True(singers[0].GetComponent<Character>().stateManager.fallInHoleEnabled);
        // These 100 frames pass without input, and by their end everything has reset.
        FrameLoop.Frames(100);

        Assert.All(singers, s => Assert.False(s.isSinging));
        Assert.All(singers, s => Assert.Null(s.soundInstance));
        Assert.All(singers, s => Assert.Null(s.visualInstance));
        // Unity names instantiated copies after the prefab with "(Clone)" added, so no child whose
        // name starts with note( may remain.
        Assert.DoesNotContain(manager.singInstantiator.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("note("));
    }

    /// <summary>
    /// The clap scheme: normal waves clap high, the end wave claps low, both spreading from their
    /// start at 10 units a second; the end needs the condition to be ready and 90% of count
    /// gathered.
    /// </summary>
    static Input_NewClapExtend ClapScheme(bool ready, int count) => CharacterHarness.SceneObject<Input_NewClapExtend>(s =>
    {
        // Wave builds one wave object per clap position, spreading at speed 10, so a clapper d
        // units from the start claps d / 10 seconds later.
        WaveComponent Wave(ClapPosition position) => CharacterHarness.SceneObject<WaveComponent>(w =>
        {
            w.gameObject.AddComponent<Wave_NewClap>().clapPosition = position;
            w.gameObject.AddComponent<WaveDelayFromPoint>().speed = 10;
        });
        // The scene holds an empty target list.
        s.gameObject.AddComponent<WaveObjectList>().targetObjects = new List<GameObject>();
        s.gameObject.AddComponent<FinishedState>();
        s.waveObject = Wave(ClapPosition.High).gameObject;
        s.waveEndObject = Wave(ClapPosition.Low).gameObject;
        // The end condition is a DefaultBoolValue set to ready, plus a BoolValue on the same
        // object.
        s.readyForEndCondition = CharacterHarness.SceneObject<DefaultBoolValue>(c =>
        {
            c.isTrue = ready;
            c.gameObject.AddComponent<BoolValue>();
        }).gameObject;
        // With count 3, 90% is 2.7, so 3 gathered is enough and 2 is not.
        s.targetCountObject = CharacterHarness.SceneObject<IntValue>(v => v.value = count).gameObject;
    });

    [Fact]
    public void ClappersSpawnedClappingGoOnClapping()
    {
        CharacterHarness.Start();
        // Only the first clapper returned is checked.
        var clapper = CharacterHarness.Clappers(true, 0)[0];
        var sound = clapper.GetComponent<NewClapAudio>().clapSound;
        FrameLoop.Frames(30);
        Assert.True(CharacterHarness.Played(sound));
        // The last play time after 30 frames is compared with the one 60 frames later; a later
        // time shows the clapping repeats.
        var firstClap = sound.playerInstance.lastPlayTime;
        FrameLoop.Frames(60);
        Assert.True(sound.playerInstance.lastPlayTime > firstClap);
        Assert.Equal(NewClap.State.Clapping, clapper.currentState);
    }

    [Fact]
    public void DraggedClappersRaiseTheirHandsAndATapRipplesAClapThroughThem()
    {
        CharacterHarness.Start();
        // Five clappers at x = -4 to 4, indices 0 to 4.
        var clappers = CharacterHarness.Clappers(-4, -2, 0, 2, 4);
        ClapScheme(false, clappers.Length);
        // States gives the first letter of each clapper's state, separated by spaces.
        string States() => string.Join(" ", clappers.Select(c => c.currentState.ToString()[0]));
        var resources = clappers[0].clapResources;
        FrameLoop.Frames(10);

        // A press claps the one pressed; the ones dragged over after it raise their hands.
        foreach (var x in new[] { -2, 0, 2 }) CharacterHarness.Pointer(new Vector2(x, 0), true);
        // The release comes at x = 2: the press began on index 1 at -2 and dragged over indices 2
        // and 3, at 0 and 2.
        CharacterHarness.Pointer(new Vector2(2, 0), false);
        FrameLoop.Frames(20);
        Assert.True(CharacterHarness.Played(clappers[1].GetComponent<NewClapAudio>().clapSound));
        // The pressed index 1 shows the same letter as the untouched 0 and 4, while the dragged 2
        // and 3 show another.
        Assert.Equal("S S R R S", States());
        // The two raised clappers show the Mid ready animation.
        Assert.All(clappers.Skip(2).Take(2), c => Assert.Same(resources.readyAnims[(int)ClapPosition.Mid], c.GetComponent<SpriteAnimationPlayer>().currentAnim));

        // A tap ripples a high clap through them from the one nearest to it.
        CharacterHarness.Tap(new Vector2(3, 3));
        // Frame numbers start at 1, so 0 means the clapper was never seen clapping high.
        var firstClap = new int[clappers.Length];
        for (int frame = 1; frame <= 40; frame++)
        {
            FrameLoop.Frame();
            for (int i = 0; i < clappers.Length; i++)
                if (firstClap[i] == 0 && clappers[i].GetComponent<SpriteAnimationPlayer>().currentAnim == resources.clapAnims[(int)ClapPosition.High]) firstClap[i] = frame;
        }
        // Indices 2 and 3 are masked to 0, so this checks that none of the other three ever shows
        // the high clap.
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, firstClap.Select((f, i) => i == 2 || i == 3 ? 0 : f));
        // The tap at (3, 3) is about 3.16 from index 3 at (2, 0) and 4.24 from index 2 at (0, 0),
        // so at speed 10 index 3 claps about 0.11 s earlier.
        Assert.True(0 < firstClap[3] && firstClap[3] < firstClap[2], string.Join(",", firstClap));
        // Raised hands prepare before they clap.
        Assert.True(CharacterHarness.Played(clappers[2].GetComponent<NewClapAudio>().prepareSound));
        // After the ripple, all five share one state again.
        Assert.Equal("S S S S S", States());
    }

    [Fact]
    public void StreamSpawnsRunnersAlongItAndAPressMovesOneToTheOtherGroup()
    {
        CharacterHarness.Start();
        var source = CharacterHarness.Group();
        var destination = CharacterHarness.Group();
        var stream = CharacterHarness.SceneObject<Direction2D>(d =>
        {
            // The stream runs up, with a range of -4 to 4 along it.
            d.direction = Vector2.up;
            d.gameObject.AddComponent<FloatRangeComponent>().range = new FloatRange(-4, 4);
            d.gameObject.AddComponent<ForceBufferForce_Stream>().normalForceRange = new FloatRange(0, 0.5f);
        });
        // Two spawners sit at normalized positions 0 and 1 along the stream, and each spawns one
        // runner into source.
        foreach (var at in new[] { 0f, 1f })
            CharacterHarness.SceneObject<SpawnCharacterOnStream>(s =>
            {
                s.directionObject = stream.gameObject;
                s.normalizedPos = at;
                s.gameObject.AddComponent<SpawnCount>().count = 1;
                s.gameObject.AddComponent<SpawnGroupTarget>().targetGroupObject = source.gameObject;
                s.gameObject.AddComponent<SpawnInstantiatorReference>().instantiatorObject = CharacterHarness.Manager.walkRunInstantiator.gameObject;
                s.gameObject.AddComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.WalkRun;
            });
        var scheme = CharacterHarness.Scheme<Input_StreamChangeDir>();
        scheme.sourceGroupObject = source.gameObject;
        scheme.destinationGroupObject = destination.gameObject;
        // One frame is enough for both runners to spawn.
        FrameLoop.Frame();

        Assert.Equal(2, source.groupObjects.Count);
        // The top runner comes from normalized position 1, the end of the range at y = 4, and lies
        // within 0.5 of the stream line in x.
        var top = source.groupObjects.OrderBy(c => c.transform.position.y).Last();
        Assert.Equal(4, top.transform.position.y, 3);
        Assert.InRange(top.transform.position.x, -0.5f, 0.5f);
        Assert.All(source.groupObjects, c => Assert.IsType<CharacterStateWalkRun>(c.animationFsm.currentState));
        // 90 degrees is up, the stream's direction.
        Assert.All(source.groupObjects, c => Assert.Equal(90f, c.animationPlayerDirection.lookDirectionAngle, 3));
        FrameLoop.Frames(10);

        // The press lands just above the runner and is held for 3 frames, then released away at
        // the origin.
        CharacterHarness.Pointer((Vector2)top.transform.position + Vector2.up / 2, true);
        FrameLoop.Frames(3);
        CharacterHarness.Pointer(Vector2.zero, false);

        Assert.Equal(new[] { top }, destination.groupObjects);
        Assert.Same(destination.gameObject, top.groupItem.groupObject);
        Assert.Single(source.groupObjects);
        // The scheme's IntValue reads 1 after this single move.
        Assert.Equal(1, scheme.GetComponent<IntValue>().value);
    }

    /// <summary>
    /// Two horizontal lanes, y = -2 running right and y = 2 running left; the character runs in the
    /// lower one at y = -1, nearer its own lane line.
    /// </summary>
    [Theory]
    [InlineData(0f, true)]
    [InlineData(0.5f, true)]
    [InlineData(-0.5f, false)]
    public void SlowPressOrFastSwipeTowardTheOtherLaneMigrates(float swipePerFrame, bool migrates)
    {
        CharacterHarness.Start();
        var lower = CharacterHarness.Group();
        var upper = CharacterHarness.Group();
        // At y = -1 the character is 1 from the lower lane line and 3 from the upper one.
        var character = CharacterHarness.Spawn(lower, new Vector2(0, -1));
        var scheme = CharacterHarness.Scheme<Input_StreamMigrate>();
        scheme.group1Object = lower.gameObject;
        scheme.group2Object = upper.gameObject;
        scheme.group1DirectionObject = CharacterHarness.SceneObject<Direction2D>(d => d.transform.position = new Vector3(0, -2)).gameObject;
        scheme.group2DirectionObject = CharacterHarness.SceneObject<Direction2D>(d =>
        {
            d.transform.position = new Vector3(0, 2);
            d.direction = Vector2.left;
        }).gameObject;
        scheme.swipeInputSpeed = 10;
        // The scene keeps the direction of the larger lane.
        CharacterHarness.SceneObject<UpdatableSceneScript_StreamMigrateSaveAngle>(s =>
        {
            s.group1Object = lower.gameObject;
            s.group2Object = upper.gameObject;
            s.group1DirectionObject = scheme.group1DirectionObject;
            s.group2DirectionObject = scheme.group2DirectionObject;
            s.gameObject.AddComponent<GameSceneReference>();
            s.gameObject.AddComponent<GameSceneReferenceFindInParent>();
        });
        FrameLoop.Frames(10);

        // The pointer rests where the swipe starts, then crosses the character.
        CharacterHarness.Pointer(new Vector2(0, -0.5f - 2 * swipePerFrame), false);
        FrameLoop.Frames(10);
        // Five pressed samples at -0.5 + i * s with no frames between them: s = 0.5 goes from -1.5
        // to 0.5, up toward the upper lane; -0.5 goes from 0.5 to -1.5, away from it; 0 holds a
        // still press at -0.5.
        for (int i = -2; i <= 2; i++) CharacterHarness.Pointer(new Vector2(0, -0.5f + i * swipePerFrame), true);
        CharacterHarness.Pointer(Vector2.zero, false);

        Assert.Same(migrates ? upper.gameObject : lower.gameObject, character.groupItem.groupObject);
        // After a migration the saved angle is 180, the upper lane's leftward direction; otherwise
        // it is 0.
        Assert.Equal(migrates ? 180f : 0f, SceneState_AngleUtils.GetAngle(CharacterHarness.Scene.gameObject), 3);
    }

    /// <summary>
    /// The end wave needs the condition and 90% of the target count (3) gathered; it then takes in
    /// every clapper of the row, the pressed first one too, and finishes the scene.
    /// </summary>
    [Theory]
    [InlineData(true, 3, true)]
    [InlineData(false, 3, false)]
    [InlineData(true, 2, false)]
    public void EndWaveNeedsTheConditionAndEnoughGathered(bool ready, int dragged, bool ends)
    {
        CharacterHarness.Start();
        // Four clappers at x = -4, -2, 0 and 2.
        var clappers = CharacterHarness.Clappers(-4, -2, 0, 2);
        var scheme = ClapScheme(ready, 3);
        FrameLoop.Frames(10);

        // The first clapper is pressed and the next ones, up to dragged of them, are dragged over,
        // so dragged = 3 covers all four.
        foreach (var clapper in clappers.Take(dragged + 1)) CharacterHarness.Pointer(clapper.transform.position, true);
        CharacterHarness.Pointer(Vector2.zero, false);
        FrameLoop.Frames(20);
        // The tap at (0, 3) starts the wave.
        CharacterHarness.Tap(new Vector2(0, 3));
        // Mid is the start value and means no clap was seen; each frame overwrites it with the
        // last clap position found.
        var clapAt = clappers.Select(c => ClapPosition.Mid).ToArray();
        for (int frame = 0; frame < 60; frame++)
        {
            FrameLoop.Frame();
            for (int i = 0; i < clappers.Length; i++)
            {
                var anim = clappers[i].GetComponent<SpriteAnimationPlayer>().currentAnim;
                // IndexOf gives -1 for an animation that isn't a clap; otherwise the index is the
                // ClapPosition, since clapAnims is indexed by it.
                int position = clappers[i].clapResources.clapAnims.IndexOf(anim);
                if (position >= 0) clapAt[i] = (ClapPosition)position;
            }
        }

        Assert.Equal(ends, scheme.GetComponent<FinishedState>().isFinished);
        // Worked case: with ready and dragged 2 there is no end, so indices 1 and 2 clap High
        // while 0 and 3 stay Mid; when the end wave runs, all four, the pressed first one
        // included, end on Low.
        var expected = clappers.Select((c, i) => ends ? ClapPosition.Low : i >= 1 && i <= dragged ? ClapPosition.High : ClapPosition.Mid);
        Assert.Equal(expected, clapAt);
    }

    [Fact]
    public void SimpleVariantEndsOnceEveryoneTurnedTheSameWay()
    {
        // This setup starts both characters pointing left.
        var scheme = TwoDirLevel<Input_TwoDirPointingSimple>((scene, g) => scene.AddComponent<Setup_TwoDirAllPointingScene>().groupObject = g, out var group);
        Assert.All(group.groupObjects, c => Assert.Equal(Vector2.left, c.pointingState.pointAtDirection));

        CharacterHarness.Tap(new Vector2(-3, 0.5f));
        // After the left one is tapped it points right, but the scene isn't done while the other
        // still points left.
        FrameLoop.Frames(180);
        Assert.Equal(Vector2.right, group.groupObjects[0].pointingState.pointAtDirection);
        Assert.False(scheme.GetComponent<FinishedState>().isFinished);
        CharacterHarness.Tap(new Vector2(3, 0.5f));
        FrameLoop.Frames(2);
        // The test accepts any one of three lines from the right character.
        Assert.Contains(group.groupObjects[1].talkingObject.currentRequest.text, new[] { "talk_yes", "talk_thisway", "talk_agreed" });
        // Two frames in, the scene is not finished yet.
        Assert.False(scheme.GetComponent<FinishedState>().isFinished);
        FrameLoop.Frames(180);

        Assert.All(group.groupObjects, c => Assert.Equal(Vector2.right, c.pointingState.pointAtDirection));
        Assert.True(scheme.GetComponent<FinishedState>().isFinished);
    }

    [Fact]
    public void TheTargetRefusesFirstAndEachOldTargetPassesItOn()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var first = CharacterHarness.Spawn(group, new Vector2(0, 0));
        var second = CharacterHarness.Spawn(group, new Vector2(3, 0));
        var third = CharacterHarness.Spawn(group, new Vector2(6, 0));
        CharacterHarness.Scheme<Input_PointToClosest>();
        FrameLoop.Frames(10);
        // Says runs two frames, then reads the character's line, or null if it has no request.
        string Says(Character c) { FrameLoop.Frames(2); return c.talkingObject.currentRequest?.text; }

        CharacterHarness.Tap(new Vector2(0, 0.5f));
        // Tapping a character while nobody points makes that character refuse.
        Assert.Equal("talk_iwontdoit", Says(first));
        CharacterHarness.Tap(new Vector2(3, 0.5f));
        Assert.Equal("talk_youdoit", Says(first));
        CharacterHarness.Tap(new Vector2(6, 0.5f));
        // Tapping the third makes the second, the current target, pass the turn on and point at
        // the third, while the first stops pointing.
        Assert.Equal("talk_noyoudoit", Says(second));
        Assert.Same(third.gameObject, second.pointingState.pointAtTarget);
        Assert.False(first.pointingState.IsPointing());
        CharacterHarness.Tap(new Vector2(0, 0.5f));
        // Tapping the first brings the turn back round, and the third passes it on to the first.
        Assert.Equal("talk_noyou", Says(third));
        Assert.Same(first.gameObject, third.pointingState.pointAtTarget);
    }

    [Fact]
    public void AWaveMakesEveryoneSingOnlyTheFirstShowsANoteAndAGoneSingerStops()
    {
        CharacterHarness.Start();
        var group = CharacterHarness.Group();
        var singers = Singers(group);
        // The wave action targets the group, so it reaches both singers.
        var action = WaveAction<Wave_Sing>(group);
        FrameLoop.Frames(10);

        action.state = ActionState.State.Requested;
        FrameLoop.Frames(5);

        Assert.All(singers, s => Assert.True(s.isSinging && s.soundInstance.isAlive));
        // Assert.Single with the GameObject truth test finds the one singer holding a note visual,
        // and fails if none or both do.
        var noted = Assert.Single(singers, s => s.visualInstance);
        Assert.Equal(ActionState.State.Idle, action.state);

        // A singer going away takes its note and tone with it.
        var note = noted.visualInstance;
        var tone = noted.soundInstance;
        noted.gameObject.SetActive(false);
        FrameLoop.Frame();
        Assert.False(note.activeInHierarchy);
        Assert.False(tone.isAlive);
        Assert.Null(noted.visualInstance);
    }

    [Fact]
    public void SpawnedWithAMoveDirectionTheCharacterKeepsWalkingThatWay()
    {
        CharacterHarness.Start();
        // Angle 90 points straight up.
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), Vector2.zero, s => s.AddComponent<CharacterSpawnSetting_MoveDir>().angle = 90);
        FrameLoop.Frames(60);

        // After 60 frames the intent is a directional move whose target velocity points up.
        var intent = Assert.IsType<CharacterIntent<MoveDirectionAction>>(character.intentReceiver.currentIntent);
        Assert.Equal(0, intent.action.targetVelocity.x, 3);
        Assert.True(intent.action.targetVelocity.y > 1, intent.action.targetVelocity.ToString());
        Assert.IsType<CharacterStateWalkRun>(character.animationFsm.currentState);
        // The angle is checked to one decimal place.
        Assert.Equal(90f, character.animationPlayerDirection.lookDirectionAngle, 1);
        // x stays within 0.2 of the start while y passes 1.
        Assert.InRange(character.transform.position.x, -0.2f, 0.2f);
        Assert.True(character.transform.position.y > 1, character.transform.position.ToString());
    }

    [Fact]
    public void ResetCharacterWalksBackToWhereItWasSpawned()
    {
        CharacterHarness.Start();
        var character = CharacterHarness.Spawn(CharacterHarness.Group(), new Vector2(2, 0), s =>
        {
            s.AddComponent<CharacterSpawnSetting_Reset>();
            s.AddComponent<CharacterSpawnSetting_Reset_ModeWithOffset>();
            // An offset of 3 is why the start checked below is (-1, 0), 3 units from the spawn at
            // (2, 0).
            s.AddComponent<CharacterSpawnSetting_Reset_Offset>().offset = 3;
            s.AddComponent<CharacterSpawnSetting_Reset_MoveToSpawnPosAfterReset>();
        });
        FrameLoop.Frame();
        // Reset against the scene's angle, 0, so from the left.
        var start = (Vector2)character.transform.position;
        Assert.True(Vector2.Distance(start, new Vector2(-1, 0)) < 0.01f, start.ToString());
        // After the reset the character has a target move intent, which carries it back to its
        // spawn.
        Assert.IsType<CharacterIntent<MoveTargetAction>>(character.intentReceiver.currentIntent);
        FrameLoop.Frames(200);

        // Within 200 frames it is back within 0.3 of (2, 0), and the message prints both the start
        // and end positions.
        Assert.True(Vector2.Distance(character.transform.position, new Vector2(2, 0)) < 0.3f, start + " " + character.transform.position);
        Assert.Null(character.intentReceiver.currentIntent);
        Assert.IsType<CharacterStateIdle>(character.animationFsm.currentState);
    }
}
