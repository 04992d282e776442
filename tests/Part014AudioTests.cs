/*
 * Exercises the audio layer end to end: each test builds a manager with NewManager, makes
 * definitions with Def and owners with Owner, plays sounds through SoundInstanceUtils and advances
 * time with FrameLoop before checking AudioSource and SoundInstance state. The constructor creates
 * a fresh SystemsPool holding the reactive group and adds a runner object whose Update ticks the
 * update group once per frame, so counter reset and clean-up happen inside each frame. Dispose
 * tears the pool down and puts Application.isEditor back, since one theory changes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class AudioTests : IDisposable
{
    // The audio systems as 005 registers them: the manager's reactive system, and the counter
    // reset before the late-update clean-up, run each frame the way GameUpdate runs its group.
    class AudioReactiveSystems : UpdateSystemGroup
    {
        public AudioReactiveSystems() => AddSystem<AudioSystemManager.ReactiveSys>();
    }
    class AudioUpdateSystems : UpdateSystemGroup
    {
        public AudioUpdateSystems()
        {
            AddSystem<SoundPlayerCounterReset>();
            AddSystem<SoundInstanceSystem_LateUpdate>();
        }
    }
    /// <summary>
    /// Looks the group up in SystemsPool.active on every Update, so it follows whichever pool is
    /// active and creates the group on its first frame.
    /// </summary>
    class SystemsRunner : MonoBehaviour
    {
        void Update() => SystemsPool.active.GetOrCreateSystem<AudioUpdateSystems>().OnUpdate();
    }

    public AudioTests()
    {
        FrameLoop.Reset();
        // At 1/32 s per frame the test timings are whole numbers of frames: 0.125 s is 4 frames
        // and 0.25 s is 8, so fades and clip ends fall on frame boundaries.
        FrameLoop.frameTime = 1f / 32;
        SystemsPool.active = new SystemsPool();
        SystemsPool.active.GetOrCreateSystem<AudioReactiveSystems>();
        new GameObject("Game").AddComponent<SystemsRunner>();
    }
    public void Dispose()
    {
        SystemsPool.active.DestroyAllSystems();
        SystemsPool.active = null;
        // Reset here because the pool-size theory sets it, and the editor flag changes how many
        // sounds a later manager pools.
        Application.isEditor = false;
    }
    static AudioSystemManager NewManager()
    {
        var go = new GameObject("Audio");
        go.AddComponent<AudioListener>();
        var manager = go.AddComponent<AudioSystemManager>();
        // Fills listener slot 0 with a camera transform; the listener test relies on slot 0 being
        // set and slot 1 left empty.
        SoundInstanceUtils.SetListenerTransform(manager, 0, new GameObject("Camera").transform);
        return manager;
    }
    static SoundDefinition Def(float clipLength = 1, int clipCount = 1)
    {
        var def = ScriptableObject.CreateInstance<SoundDefinition>();
        def.name = "def";
        // Each clip has clipLength * 1000 samples at 1000 Hz, so its length in seconds equals
        // clipLength: 0.25 gives 250 samples, a quarter second.
        def.clips = Enumerable.Range(0, clipCount).Select(i => AudioClip.Create("clip" + i, (int)(clipLength * 1000), 1, 1000, false)).ToList();
        return def;
    }
    /// <summary>
    /// Element-wise comparison within 1e-4, with the expected array first and the actual values
    /// passed as trailing arguments.
    /// </summary>
    static void Near(float[] expected, params float[] actual) => Assert.Equal(expected, actual, (x, y) => Mathf.Abs(x - y) < 1e-4f);
    static GameObject Owner(float x = 0) => new GameObject("owner") { transform = { position = new Vector3(x, 0, 0) } };

    [Theory]
    [InlineData(false, 256)]
    [InlineData(true, 16)]
    public void ManagerSetsUpThePoolAndListenerOnEnable(bool editor, int poolSize)
    {
        Application.isEditor = editor;
        var m = NewManager();
        var children = Enumerable.Range(0, m.container.transform.childCount).Select(i => m.container.transform.GetChild(i).gameObject).ToList();
        Assert.Equal(("__SOUNDS", poolSize + 1), (m.container.name, children.Count));
        Assert.Equal(("_Audio prefab", false), (children[0].name, children[0].activeSelf));
        Assert.All(children, c => Assert.Same(c.GetComponent<AudioSource>(), c.GetComponent<SoundInstance>().audioSource));
        Assert.Equal("Temp Sound " + (poolSize - 1), children[poolSize].name);
        Assert.Same(m.GetComponent<AudioListener>(), m.realListener);
    }

    [Fact]
    public void PlayPlacesASoundAtAPositionOrFollowingItsOwner()
    {
        NewManager();
        var def = Def();
        def.loop = true;
        def.spatialBlend = 0.5f;
        def.priority = 7;
        def.mixerGroup = new AudioMixerGroup();
        var owner = Owner(5);
        var following = SoundInstanceUtils.PlayFollowing(def, owner);
        var placed = SoundInstanceUtils.Play(def, owner, new Vector3(3, 0, 0));
        var a = following.audioSource;
        // Linear rolloff and the 50 and 400 distances are not set on the definition, so they are
        // what Play applies on its own.
        Assert.Equal((true, def.clips[0], true, 0.5f, AudioRolloffMode.Linear, 50f, 400f, def.mixerGroup, 7),
            (a.isPlaying, a.clip, a.loop, a.spatialBlend, a.rolloffMode, a.minDistance, a.maxDistance, a.outputAudioMixerGroup, a.priority));
        Assert.Equal(new Vector3(5, 0, 0), following.transform.position);
        owner.transform.position = new Vector3(7, 0, 0);
        // One frame is enough for the following sound to catch up with its moved owner, while the
        // sound placed at a fixed point stays put.
        FrameLoop.Frame();
        Assert.Equal(new Vector3(7, 0, 0), following.transform.position);
        Assert.Equal(new Vector3(3, 0, 0), placed.transform.position);
    }

    [Fact]
    public void PlaysWithinMinTimeDelayAreSpreadOutUntilTheBudgetIsSpent()
    {
        NewManager();
        var def = Def();
        def.minTimeDelay = 0.4f;
        def.playCountBetweenMinTimeDelaySteps = 4;
        var owner = Owner();
        // Plays inside minTimeDelay are spaced by 0.4 / 4 = 0.1 s, so the five accepted sounds get
        // delays 0, 0.1, 0.2, 0.3 and 0.4; the sixth exceeds the budget and Play returns null.
        var sounds = Enumerable.Range(0, 6).Select(_ => SoundInstanceUtils.Play(def, owner)).ToList();
        Assert.Null(sounds[5]);
        FrameLoop.Seconds(0.25f);
        // After 0.25 s: 0.25 - 0 = 0.25, 0.25 - 0.1 = 0.15, 0.25 - 0.2 = 0.05, and the two later
        // sounds have not started, so their time is 0.
        Near(new[] { 0.25f, 0.15f, 0.05f, 0f, 0f }, sounds.Take(5).Select(s => s.audioSource.time).ToArray());
        FrameLoop.Seconds(0.25f);
        // By 0.5 s the 0.4 s window has passed, so a new play is accepted again.
        Assert.NotNull(SoundInstanceUtils.Play(def, owner));
    }

    [Fact]
    public void ClipsPlayInOrderOrEachOncePerRandomRound()
    {
        NewManager();
        var owner = Owner();
        var inOrder = Def(clipCount: 3);
        inOrder.selectMode = SoundDefinition.SelectMode.InOrder;
        var played = Enumerable.Range(0, 4).Select(_ => SoundInstanceUtils.Play(inOrder, owner).audioSource.clip).ToList();
        // InOrder cycles clip0, clip1, clip2 and wraps to clip0 on the fourth play.
        Assert.Equal(inOrder.clips.Append(inOrder.clips[0]), played);
        var random = Def(clipCount: 3);
        var round = Enumerable.Range(0, 3).Select(_ => SoundInstanceUtils.Play(random, owner).audioSource.clip).ToList();
        // Random selection is checked only as a set: three plays of a three-clip definition use
        // each clip once, in any order.
        Assert.Equal(random.clips.OrderBy(c => c.name), round.OrderBy(c => c.name));
    }

    [Fact]
    public void NothingPlaysWithoutAnEnabledManager()
    {
        var def = Def();
        // With no manager at all, and then with a disabled one, Play returns null rather than
        // throwing.
        Assert.Null(SoundInstanceUtils.Play(def, Owner()));
        NewManager().isAudioEnabled = false;
        Assert.Null(SoundInstanceUtils.Play(def, Owner()));
    }

    [Fact]
    public void VolumeAndPitchMapOntoTheDefinitionsRange()
    {
        NewManager();
        var def = Def();
        (def.minVolume, def.maxVolume, def.minPitch, def.maxPitch, def.clampPitch) = (0.2f, 1f, 1f, 1.5f, false);
        // Volume range 0.2..1 maps normalized 0.5 to 0.2 + 0.5 * 0.8 = 0.6; pitch range 1..1.5
        // with clampPitch off maps 2 to 1 + 2 * 0.5 = 2, and both normalized values read back
        // unchanged.
        var sound = SoundInstanceUtils.Play(def, Owner(), 0.5f, 2f);
        Near(new[] { 0.6f, 2f, 0.5f, 2f }, sound.audioSource.volume, sound.audioSource.pitch, sound.normalizedVolume, sound.normalizedPitch);
        // clampVolume is still at its default, which clamps: normalized 2 gives volume 1.
        sound.normalizedVolume = 2;
        Near(new[] { 1f }, sound.audioSource.volume);
        def.clampVolume = false;
        // Unclamped, normalized 2 maps to 0.2 + 2 * 0.8 = 1.8 and reads back as 2.
        sound.normalizedVolume = 2;
        Near(new[] { 1.8f, 2f }, sound.audioSource.volume, sound.normalizedVolume);
    }

    [Fact]
    public void SoundsArePlacedRelativeToTheirLogicalListener()
    {
        var m = NewManager();
        m.transform.position = new Vector3(10, 0, 0);
        var listener = Owner(100).transform;
        SoundInstanceUtils.SetListenerTransform(m, 2, listener);
        // Setting slot 2 grows the list: slot 0 holds the camera from NewManager and slot 1 stays
        // null.
        Assert.Equal(new[] { null, listener }, m.listenerTransforms.Skip(1));
        // An id past the end of the list gives null, not an exception.
        Assert.Null(SoundInstanceUtils.GetListenerTransform(m, 5));
        var def = Def();
        def.listenerId = 2;
        // The sound keeps its offset from its logical listener but is moved next to the manager:
        // 101 - 100 + 10 = 11.
        Assert.Equal(new Vector3(11, 0, 0), SoundInstanceUtils.Play(def, Owner(), new Vector3(101, 0, 0)).transform.position);
        def.listenerId = 1;
        // Slot 1 exists but is null, which Play reports as a missing listener.
        Assert.Equal("No listener found with id 1", Assert.Throws<UnityException>(() => SoundInstanceUtils.Play(def, Owner())).Message);
    }

    [Fact]
    public void StopAndDestroyReturnsTheSoundToThePoolAndReportsItOnce()
    {
        NewManager();
        var def = Def();
        var sound = SoundInstanceUtils.Play(def, Owner());
        int destroyed = 0;
        sound.onDestroyed += () => destroyed++;
        sound.StopAndDestroy();
        // The second StopAndDestroy on an already dead sound does nothing, so onDestroyed fires
        // once.
        sound.StopAndDestroy();
        Assert.Equal((false, false, 1), (sound.isAlive, sound.gameObject.activeSelf, destroyed));
        // The pool hands the same SoundInstance to the next Play; stopping it again does not reach
        // the handler from its previous life, so the count stays 1.
        Assert.Same(sound, SoundInstanceUtils.Play(def, Owner()));
        sound.StopAndDestroy();
        Assert.Equal(1, destroyed);
    }

    [Fact]
    public void FadesEaseThroughLeanTweenAndAFadeOutIsNotCutShortWhenTheClipEnds()
    {
        NewManager();
        var def = Def(0.75f);
        def.fadeInTime = 0.5f;
        var sound = SoundInstanceUtils.Play(def, Owner());
        // With fadeInTime 0.5 the sound starts silent; a quarter through the fade the volume is
        // 0.25^2 = 0.0625, a quadratic ease-in, and after the rest it is 1.
        Assert.Equal(0f, sound.normalizedVolume);
        FrameLoop.Seconds(0.125f);
        Assert.Equal(0.0625f, sound.normalizedVolume, 4);
        FrameLoop.Seconds(0.375f);
        Assert.Equal(1f, sound.normalizedVolume, 4);
        // A zero-length fade sets the value at once and returns null, as no tween is started.
        Assert.Null(SoundInstanceUtils.FadeToNormalized(sound, 0.5f, 0));
        Assert.Equal(0.5f, sound.normalizedVolume);
        SoundInstanceUtils.StopAndDestroy(sound, 0.5f);
        FrameLoop.Seconds(0.125f);
        // The fade-out over 0.5 s from 0.5 follows the same curve: a quarter through, 0.5 * 0.0625
        // has gone.
        Assert.Equal(0.5f - 0.5f * 0.0625f, sound.normalizedVolume, 4);
        FrameLoop.Seconds(0.25f);
        // At 0.875 s the 0.75 s clip has stopped playing, yet the sound stays alive until its
        // fade-out ends at 1 s.
        Assert.Equal((false, true), (sound.audioSource.isPlaying, sound.isAlive));
        FrameLoop.Seconds(0.125f);
        Assert.Equal((0f, false), (sound.normalizedVolume, sound.isAlive));
    }

    [Fact]
    public void FinishedOrOrphanedSoundsAreCleanedUpAndLiveOnesCounted()
    {
        NewManager();
        var (shortDef, longDef) = (Def(0.25f), Def());
        var (a, b, c) = (Owner(), Owner(), Owner());
        var finished = SoundInstanceUtils.Play(shortDef, a);
        var paused = SoundInstanceUtils.Play(shortDef, a);
        paused.keepAliveWhenPaused = true;
        var ownerInactive = SoundInstanceUtils.Play(longDef, b);
        var ownerDestroyed = SoundInstanceUtils.Play(longDef, c);
        var kept = SoundInstanceUtils.Play(longDef, b);
        kept.destroyWhenOwnerInactiveOrDestroyed = false;
        var live = SoundInstanceUtils.Play(longDef, a);
        b.SetActive(false);
        UnityEngine.Object.Destroy(c);
        FrameLoop.Seconds(0.5f);
        // After 0.5 s the 0.25 s clip has finished, keepAliveWhenPaused keeps the other short
        // sound alive, sounds whose owner was deactivated or destroyed die unless
        // destroyWhenOwnerInactiveOrDestroyed is off, and the 1 s sound still plays.
        Assert.Equal(new[] { false, true, false, false, true, true }, new[] { finished, paused, ownerInactive, ownerDestroyed, kept, live }.Select(s => s.isAlive));
        // Counts cover live sounds only: the paused one for the short definition, kept and live
        // for the long one.
        Assert.Equal((1, 2), (shortDef.playerInstance.currentPlayCount, longDef.playerInstance.currentPlayCount));
    }

    [Fact]
    public void SoundSourceKeepsItsSoundPlayingUntilDisabled()
    {
        NewManager();
        var def = Def(0.25f);
        def.mixerGroup = new AudioMixerGroup();
        var source = Owner(2).AddComponent<SoundSource>();
        source.soundDefinition = def;
        source.gameObject.AddComponent<MixerOverride>().mixerGroup = new AudioMixerGroup();
        // One frame lets SoundSource start its sound at the owner's position, with the
        // MixerOverride group on the same object replacing the definition's group.
        FrameLoop.Frame();
        var sound = source.instance;
        Assert.Equal((true, new Vector3(2, 0, 0), source.GetComponent<MixerOverride>().mixerGroup),
            (sound.audioSource.isPlaying, sound.transform.position, sound.audioSource.outputAudioMixerGroup));
        FrameLoop.Seconds(0.375f);
        // Past the 0.25 s clip end the source still holds a live, playing instance whose time lies
        // within the clip, so it keeps the sound going.
        Assert.True(source.instance.isAlive && source.instance.audioSource.isPlaying && source.instance.audioSource.time < 0.25f);
        sound = source.instance;
        source.enabled = false;
        // Disabling the source kills its sound and clears its instance reference at once, without
        // waiting a frame.
        Assert.Equal((false, null), (sound.isAlive, source.instance));
    }

    [Fact]
    public void SoundScaleFindsTheToneOfANote()
    {
        var scale = ScriptableObject.CreateInstance<SoundScale>();
        scale.tones = new List<Tone> { new Tone { tonePitch = TonePitch.A1, sound = Def() }, new Tone { tonePitch = TonePitch.C2, sound = Def() } };
        // GetTone returns the tone whose pitch matches, and null for a pitch not in the list.
        Assert.Same(scale.tones[1], scale.GetTone(TonePitch.C2));
        Assert.Null(scale.GetTone(TonePitch.D2));
    }
}
