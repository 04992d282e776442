using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Characters as the game spawns them: a pooled walker prefab carrying the character's
/// components, and short blank animations in the shared character resources.
/// </summary>
static class Walkers
{
    static GameObjectPoolInstantiator pool;

    public static void Start()
    {
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        FrameLoop.Frames(60);
        var manager = FirstInstance<CharacterManager>.Object;
        manager.physicsObjectPool.prefab = PhysicsObjectPrefab();
        manager.inputObjectPool.prefab = InputObjectPrefab();
        var resources = manager.resources;
        resources.standAnims.Add(Animation("stand"));
        resources.fallingFallPassiveAnims.Add(Animation("fall"));
        var prefab = new GameObject("Walker");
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
        pool = new GameObjectPoolInstantiator { prefab = prefab, containerTransform = new GameObject("Walkers").transform, objectName = "Walker" };
    }

    /// <summary>
    /// A character's pooled body as its prefab holds it: the rigidbody, its collider and friction
    /// joint, which the physics object finds, and the input redirect.
    /// </summary>
    static GameObject PhysicsObjectPrefab()
    {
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

    static GameObject InputObjectPrefab()
    {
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

    static SpriteAnimation Animation(string name)
    {
        var animation = ScriptableObject.CreateInstance<SpriteAnimation>();
        animation.baseName = name;
        for (int i = 0; i < 4; i++) animation.frames.Add(new SpriteAnimationFrame());
        return animation;
    }

    public static Character Spawn(Vector2 position)
    {
        var character = pool.Create(null, position, Quaternion.identity).GetComponent<Character>();
        character.animationFsm.SetStateByType<CharacterStateIdle>();
        return character;
    }
}

public class WorldHoleTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CharactersTouchingTheHoleFallInAndAreCountedWhenFallingIsEnabled(bool fallInHoleEnabled)
    {
        Walkers.Start();
        var hole = new GameObject("Hole");
        hole.SetActive(false);
        new GameObject("Hole Animation").AddComponent<SpriteAnimationPlayer>().transform.SetParent(hole.transform, false);
        var collider = hole.AddComponent<CircleCollider2D>();
        collider.radius = 2;
        var holeComponent = hole.AddComponent<Hole>();
        holeComponent.physicsCollider = collider;
        holeComponent.fallHoleSound = ScriptableObject.CreateInstance<SoundDefinition>();
        holeComponent.fallHoleSound.clips = new System.Collections.Generic.List<AudioClip> { AudioClip.Create("fall", 4410, 1, 44100, false) };
        hole.SetActive(true);
        var counter = new GameObject("Fall Count");
        counter.AddComponent<IntValue>();
        var count = counter.AddComponent<HoleFallCountToIntValue>();
        count.holeObject = hole;
        count.mode = HoleFallCountToIntValue.Mode.EndFall;
        var character = Walkers.Spawn(new Vector2(1, 0));
        character.stateManager.fallInHoleEnabled = fallInHoleEnabled;
        FrameLoop.Frames(60);

        Assert.Equal(fallInHoleEnabled ? 1 : 0, counter.GetComponent<IntValue>().value);
        Assert.Equal(!fallInHoleEnabled, character.gameObject.activeSelf);
    }

    [Fact]
    public void ADiveHoleOpensSwirlsTakesTheDiverAndCloses()
    {
        Walkers.Start();
        var hole = new GameObject("Dive Hole");
        hole.AddComponent<CircleCollider2D>().isTrigger = true;
        hole.AddComponent<WorldRectangle>().rect = new Rect(-3, -1, 6, 2);
        hole.AddComponent<SimpleHoleContents>();
        hole.AddComponent<Spring1DComponent>();
        hole.AddComponent<SimpleHoleOpenIfObjectsAreNear>();
        hole.AddComponent<SimpleHoleOpenState>();
        hole.AddComponent<SimpleHoleTransform>();
        var taken = new GameObject("Taken Divers");
        var handler = new GameObject("Hole Contents");
        handler.AddComponent<SimpleHoleTakeOverContents>().holeObject = hole;
        handler.GetComponent<SimpleHoleTakeOverContents>().holeCharactersGroup = taken;
        handler.AddComponent<SimpleHoleDestroyContents>().holeObject = hole;
        var vortex = new GameObject("Vortex");
        vortex.AddComponent<ParticleSystem>();
        vortex.AddComponent<ParticleVortex>();
        vortex.AddComponent<SimpleHoleOpenToVortexStrength>().holeObject = hole;
        FrameLoop.Seconds(2);
        var open = hole.GetComponent<SimpleHoleOpenState>();
        Assert.Equal(0.8f, open.holeOpenLerp, 0.05f);

        var diver = new GameObject("Diver");
        diver.transform.position = new Vector3(0, 5, 0);
        var body = diver.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        body.velocity = new Vector2(0, -4);
        diver.AddComponent<SimpleHoleSelector>().layerMask = 1;
        diver.AddComponent<SimpleHoleReference>();
        diver.AddComponent<SimpleHoleObjectState>();
        diver.AddComponent<SimpleHoleObjectStatePrecise>();
        diver.AddComponent<DiveCharacterRotationSpring>();
        var states = new System.Collections.Generic.List<SimpleHoleObjectState.State>();
        float widest = 0;
        bool takenOver = false;
        for (int i = 0; i < 300 && diver; i++)
        {
            FrameLoop.Frame();
            widest = Mathf.Max(widest, open.holeOpenLerp);
            takenOver |= diver && diver.transform.parent == taken.transform;
            var state = diver ? diver.GetComponent<SimpleHoleObjectState>().state : SimpleHoleObjectState.State.InsideCompletely;
            if (states.LastOrDefault() != state || states.Count == 0) states.Add(state);
        }

        Assert.False(diver);
        Assert.Equal(new[] { SimpleHoleObjectState.State.ReadyForInside, SimpleHoleObjectState.State.Inside, SimpleHoleObjectState.State.InsideCompletely }, states);
        Assert.True(widest > 0.9f);
        Assert.True(takenOver);
        FrameLoop.Seconds(2);
        Assert.Equal(0.8f, open.holeOpenLerp, 0.05f);
        Assert.Equal(open.holeOpenLerp, vortex.GetComponent<ParticleVortex>().lerp, 0.01f);
        Assert.Equal(Mathf.Lerp(0.1f, 1, open.holeOpenLerp), hole.transform.localScale.x, 0.001f);
    }
}
