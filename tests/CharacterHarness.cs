using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shared character set-up: starts the game as the host does, plays the first load, then fills the
/// CharacterManager the host built as a scene file would: blank placeholder animations for every
/// list of its resources, the punch sounds, the pool prefabs and the instantiators with a walking
/// character prefab. Characters are spawned through the game's own spawn path.
/// </summary>
static class CharacterHarness
{
    public static CharacterManager Manager => FirstInstance<CharacterManager>.Object;

    /// <summary>
    /// A blank placeholder animation: frameCount frames, each moving by offset, with one sprite per
    /// renderer for a few look directions; eventName is sent on frame eventFrame.
    /// </summary>
    public static SpriteAnimation Anim(string name, int frameCount = 3, Vector2 offset = default, string eventName = null, int eventFrame = 1)
    {
        var anim = ScriptableObject.CreateInstance<SpriteAnimation>();
        anim.name = anim.baseName = name;
        for (int i = 0; i < frameCount; i++)
        {
            var frame = new SpriteAnimationFrame { worldOffset = offset };
            foreach (var angle in new[] { 0f, 90f, 180f, 270f })
                frame.spriteData.Add(new SpriteData { lookDirectionAngle = angle, sprites = { new Sprite(), new Sprite() }, spriteHasVertices = { true, true } });
            if (eventName != null && i == eventFrame) frame.events.Add(eventName);
            anim.frames.Add(frame);
        }
        return anim;
    }

    public static SoundDefinition Sound(string name)
    {
        var sound = ScriptableObject.CreateInstance<SoundDefinition>();
        sound.name = name;
        sound.clips = new List<AudioClip> { AudioClip.Create(name, 4410, 1, 44100, false) };
        return sound;
    }

    /// <summary>
    /// Starts the game; a level builder given here replaces Level 1's. Plays frames until the first
    /// load has entered the level, filling the character manager as soon as the base scene exists.
    /// </summary>
    public static void Start(System.Action buildLevel1 = null)
    {
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        if (buildLevel1 != null) SceneManager.RegisterScene(1, "Level 1", buildLevel1);
        for (int i = 0; i < 300 && !Manager; i++) FrameLoop.Frame();
        FillManager();
        var scenes = FirstInstance<GameSceneManager>.Object;
        for (int i = 0; i < 300 && !(scenes.rootScene && scenes.rootScene.currentScene); i++) FrameLoop.Frame();
        // The character scenes keep the angle their scripts save.
        if (!Scene.GetComponent<SceneState_Angle>()) Scene.gameObject.AddComponent<SceneState_Angle>();
        FrameLoop.Frames(2);
    }

    public static GameScene Scene => FirstInstance<GameSceneManager>.Object.rootScene.currentScene;

    static void FillManager()
    {
        var manager = Manager;
        var resources = manager.resources;
        // Every animation list of the resources gets one variant named after the list.
        foreach (var field in typeof(CharacterResources).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(List<SpriteAnimation>))
                ((List<SpriteAnimation>)field.GetValue(resources)).Add(Anim(field.Name, field.Name == "standToHitAnims" ? 4 : 3, eventName: field.Name == "standToHitAnims" ? "impact" : null, eventFrame: 2));
        }
        resources.punchHitSound = Sound("punchHit");
        resources.punchMissSound = Sound("punchMiss");

        var characters = manager.transform;
        manager.physicsObjectPool.prefab = PhysicsObjectPrefab();
        manager.inputObjectPool.prefab = InputObjectPrefab();
        // The manager reads the input collider defaults when it is enabled.
        manager.gameObject.SetActive(false);
        manager.gameObject.SetActive(true);

        manager.defaultMovementSettings.steps = Steps();
        manager.walkRunInstantiator = Instantiator("Walk Run", characters, CharacterPrefab());
        manager.ragdollInstantiator = Instantiator("Ragdoll", characters, RagdollPrefab());
    }

    /// <summary>
    /// A placeholder ragdoll: a body with a head body on it, seen from above (no gravity).
    /// </summary>
    static GameObject RagdollPrefab() => Prefab("Ragdoll", go =>
    {
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<CircleCollider2D>();
        var head = new GameObject("Head");
        head.transform.SetParent(go.transform, false);
        head.transform.localPosition = new Vector3(0, 1, 0);
        head.AddComponent<Rigidbody2D>().gravityScale = 0;
        head.AddComponent<CircleCollider2D>().radius = 0.4f;
    });

    static GameObject Prefab(string name, System.Action<GameObject> build)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        build(prefab);
        FrameLoop.MakePrefab(prefab);
        prefab.SetActive(true);
        return prefab;
    }

    static GameObject PhysicsObjectPrefab() => Prefab("Physics Object", go =>
    {
        // Walking characters are seen from above: gravity does not pull their bodies.
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<FrictionJoint2D>();
        go.AddComponent<InputRedirect>();
        go.AddComponent<CharacterPhysicsObject>();
    });

    static GameObject InputObjectPrefab() => Prefab("Input Object", go =>
    {
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        var inputCollider = go.AddComponent<BoxCollider2D>();
        inputCollider.isTrigger = true;
        inputCollider.size = new Vector2(2, 4);
        inputCollider.offset = new Vector2(0, 1);
        go.AddComponent<CharacterInputObject>();
        go.AddComponent<InputRedirect>();
    });

    /// <summary>
    /// One walk sequence: a speed-up, keep and slow-down step pair, each step moving 0.1 a frame.
    /// </summary>
    static StepSequenceCollection Steps()
    {
        StepPair Pair(string name)
        {
            var pair = ScriptableObject.CreateInstance<StepPair>();
            pair.leftStepAnimations = Anim(name + "Left", 4, new Vector2(0.1f, 0), "walkstep");
            pair.rightStepAnimations = Anim(name + "Right", 4, new Vector2(0.1f, 0), "walkstep");
            return pair;
        }
        var walk = ScriptableObject.CreateInstance<StepSequence>();
        walk.stepData.Add(new StepSequenceElementData { speedupStep = Pair("walkStart"), keepSpeedStep = Pair("walk"), slowdownStep = Pair("walkStop") });
        var steps = new StepSequenceCollection();
        steps.stepSequences.Add(walk);
        return steps;
    }

    /// <summary>
    /// A walking character as characters.md section 0 lists it, Character first so its Awake finds
    /// the siblings before the state components subscribe to them.
    /// </summary>
    static GameObject CharacterPrefab() => Prefab("Character", go =>
    {
        go.AddComponent<Character>();
        go.AddComponent<CharacterStateManager>();
        go.AddComponent<ComponentFSM>();
        go.AddComponent<CharacterStateIdle>();
        go.AddComponent<CharacterStateWalkRun>();
        go.AddComponent<CharacterStateLie>();
        go.AddComponent<CharacterStateSitting>();
        go.AddComponent<CharacterStatePunching>();
        go.AddComponent<CharacterStateTalking>();
        var pointing = go.AddComponent<CharacterStatePointing>();
        pointing.leftSideData = PointingSide("left", 90, 180);
        pointing.rightSideData = PointingSide("right", 0, 90);
        go.AddComponent<CharacterStateFallFromSky>();
        go.AddComponent<CharacterStateFallToGround>();
        go.AddComponent<CharacterStateJumpIntoHole>();
        go.AddComponent<IntentReceiver>();
        go.AddComponent<SpriteAnimationMovement>();
        go.AddComponent<SpriteAnimationDirection>();
        TwoRenderers(go);
        go.AddComponent<SpriteAnimationPlayer>();
        go.AddComponent<CharacterPhysicsRigidbodyState>();
        go.AddComponent<CharacterPhysicsTargetState>();
        go.AddComponent<CharacterPhysicsTargetForceFromTargetState>();
        go.AddComponent<CharacterVisualTargetState>();
        go.AddComponent<CharacterTargetSettings>();
        go.AddComponent<CharacterMovementSettingsManager>();
        go.AddComponent<InputEventCollection>();
        go.AddComponent<InputState>();
        go.AddComponent<CharacterInputObjectState>().rotationReferenceObject = go;
        go.AddComponent<TalkingObject>();
        go.AddComponent<BubbleClicker>();
        Bubble(go.transform);
        go.AddComponent<CharacterPointingState>();
        go.AddComponent<BoundsState>();
        go.AddComponent<GroupItem>();
        go.AddComponent<Radius>().value = CharacterPhysicsRigidbodyState.defaultRadius;
        var material = go.AddComponent<CharacterMaterial>();
        material.defaultMaterial = new Material();
        material.maskedMaterial = new Material();
        go.AddComponent<InputFeedback>();
        go.AddComponent<DestroyState>();
        go.AddComponent<RandomValue>();
        go.AddComponent<Punchable>();
    });

    /// <summary>
    /// The talk bubble under a character: a text and the button a press on the character clicks.
    /// </summary>
    static void Bubble(Transform character)
    {
        GameObject Child(string name, Transform parent)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent, false);
            child.AddComponent<RectTransform>();
            return child;
        }
        var bubble = Child("Bubble", character).AddComponent<UITalkBubble>();
        bubble.textObject = Child("Text", bubble.transform);
        bubble.textObject.AddComponent<TMPro.TextMeshProUGUI>();
        bubble.textObject.AddComponent<LocalizedText>();
        bubble.buttonObject = Child("Button", bubble.transform);
        bubble.buttonObject.AddComponent<UnityEngine.UI.Button>();
        bubble.buttonObject.AddComponent<ButtonClickState>();
        bubble.buttonObject.AddComponent<UIButtonClickedEvent>();
    }

    static CharacterPointingSideData PointingSide(string name, float min, float max)
    {
        var side = ScriptableObject.CreateInstance<CharacterPointingSideData>();
        side.minBase = min;
        side.maxBase = max;
        side.pointingAnim = Anim(name + "Pointing");
        side.standToPointingAnim = Anim(name + "StandToPointing");
        side.pointingToStandAnim = Anim(name + "PointingToStand");
        side.minExitAnim = Anim(name + "MinExit");
        side.maxExitAnim = Anim(name + "MaxExit");
        side.pointingBoilAnim = Anim(name + "PointingBoil");
        // A copy wakes with the range set, as the loaded asset does.
        return Object.Instantiate(side);
    }

    static InstantiatorComponent Instantiator(string name, Transform parent, GameObject prefab)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        go.AddComponent<PoolInstantiatorComponent>();
        var instantiator = go.AddComponent<InstantiatorComponent>();
        instantiator.prefab = prefab;
        instantiator.objectName = name;
        go.SetActive(true);
        return instantiator;
    }

    public static CharacterGroup Group() => SceneObject<CharacterGroup>();

    /// <summary>
    /// Spawns a walking character at position into the group through the game's spawn path;
    /// settings adds spawn setting components to the spawner.
    /// </summary>
    public static Character Spawn(CharacterGroup group, Vector2 position, System.Action<GameObject> settings = null)
    {
        var spawner = new GameObject("Spawner");
        settings?.Invoke(spawner);
        spawner.AddComponent<SpawnInstantiatorReference>().instantiatorObject = Manager.walkRunInstantiator.gameObject;
        spawner.AddComponent<SpawnGroupTarget>().targetGroupObject = group.gameObject;
        spawner.AddComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.WalkRun;
        var character = CharacterSpawnUtils.Spawn(spawner, position).GetComponent<Character>();
        Object.Destroy(spawner);
        return character;
    }

    /// <summary>
    /// An object with a component of the given type under the current game scene, set up while it
    /// is inactive.
    /// </summary>
    public static Component SceneObject(System.Type type, System.Action<Component> setup = null)
    {
        var go = new GameObject(type.Name);
        go.SetActive(false);
        go.transform.SetParent(Scene.transform, false);
        var component = go.AddComponent(type);
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    public static T SceneObject<T>(System.Action<T> setup = null) where T : Component => (T)SceneObject(typeof(T), c => setup?.Invoke((T)c));

    /// <summary>
    /// An input scheme of the given type counting into an IntValue and playing one feedback sound.
    /// </summary>
    public static Component Scheme(System.Type type) => SceneObject(type, scheme =>
    {
        scheme.gameObject.AddComponent<IntValue>();
        scheme.gameObject.AddComponent<InputFeedbackAudio>().soundDefinitions = new List<SoundDefinition> { Sound("feedback") };
    });

    public static T Scheme<T>() where T : Component => (T)Scheme(typeof(T));

    public static bool Played(SoundDefinition sound) => sound.playerInstance && sound.playerInstance.lastPlayTime >= 0;

    /// <summary>
    /// Moves the mouse to a world point, sets the button and plays a frame.
    /// </summary>
    public static void Pointer(Vector2 world, bool pressed)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        Input.SetMouseButton(0, pressed);
        FrameLoop.Frame();
    }

    public static void Tap(Vector2 world)
    {
        Pointer(world, true);
        Pointer(world, false);
    }

    /// <summary>
    /// Movement settings in the scene with a two-stage walk made of the default step pairs: stage 0
    /// speeds up into stage 1, which keeps its speed or slows down to a stop.
    /// </summary>
    public static CharacterMovementSettings StagedWalk() => SceneObject<CharacterMovementSettings>(settings =>
    {
        var pairs = Manager.defaultMovementSettings.steps.stepSequences[0].stepData[0];
        var walk = ScriptableObject.CreateInstance<StepSequence>();
        walk.stepData.Add(new StepSequenceElementData { speedupStep = pairs.speedupStep });
        walk.stepData.Add(new StepSequenceElementData { keepSpeedStep = pairs.keepSpeedStep, slowdownStep = pairs.slowdownStep });
        settings.steps = new StepSequenceCollection { stepSequences = { walk } };
    });

    /// <summary>
    /// A Level 1 builder for Start: the scene object as the host builds it, holding a character
    /// group that setup spawners fill with one walking character at each position; build adds the
    /// rest.
    /// </summary>
    public static System.Action Level(Vector2[] positions, System.Action<GameObject, CharacterGroup> build) => () =>
    {
        var scene = new GameObject("Level 1");
        scene.SetActive(false);
        scene.AddComponent<GameScene>();
        scene.AddComponent<EntryPointMarker>();
        scene.AddComponent<EntryPointAddressComponent>().address = new EntryPointAddress { localId = 0, sceneId = 1 };
        var group = new GameObject("Group").AddComponent<CharacterGroup>();
        group.transform.SetParent(scene.transform, false);
        foreach (var position in positions)
        {
            var spawner = new GameObject("Spawner");
            spawner.transform.SetParent(scene.transform, false);
            spawner.transform.position = position;
            spawner.AddComponent<SpawnCharactersFromPositions_Setup>();
            spawner.AddComponent<SpawnInstantiatorReference>();
            spawner.AddComponent<SpawnGroupTarget>().targetGroupObject = group.gameObject;
            spawner.AddComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.WalkRun;
        }
        build(scene, group);
    };

    /// <summary>
    /// An instantiator under the manager for an effect: a sound source playing a sound named after
    /// it, and a particle system that emits for a second.
    /// </summary>
    public static InstantiatorComponent EffectInstantiator(string name) => ManagerInstantiator(name, go =>
    {
        go.AddComponent<SoundSource>().soundDefinition = Sound(name);
        var particles = new GameObject("Particles");
        particles.transform.SetParent(go.transform, false);
        var main = particles.AddComponent<ParticleSystem>().main;
        main.loop = false;
        main.duration = 1;
    });

    public static InstantiatorComponent ManagerInstantiator(string name, System.Action<GameObject> build = null) => Instantiator(name, Manager.transform, Prefab(name, build ?? (go => { })));

    /// <summary>
    /// Fills the manager's clap instantiator with a clapper (a NewClap whose resource lists hold one
    /// animation per clap position, claps sending "clap" and prepares "prepareclap", its animation
    /// player, events and audio, and a touchable collider) and spawns standing clappers at x along
    /// the x axis, in a row under the scene, through the game's spawn path.
    /// </summary>
    public static NewClap[] Clappers(params float[] xs) => Clappers(false, xs);

    /// <summary>
    /// As above; with startClapping the spawner carries the setting that spawns them clapping.
    /// </summary>
    public static NewClap[] Clappers(bool startClapping, params float[] xs)
    {
        var resources = ScriptableObject.CreateInstance<NewClapResources>();
        foreach (var field in typeof(NewClapResources).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var list = (List<SpriteAnimation>)field.GetValue(resources);
            foreach (var position in System.Enum.GetNames(typeof(ClapPosition)))
            {
                string name = field.Name + position;
                list.Add(Anim(name, eventName: name.StartsWith("clapAnims") ? "clap" : name.StartsWith("readyToClap") ? "prepareclap" : null));
            }
        }
        Manager.clapInstantiator = ManagerInstantiator("Clapper", go =>
        {
            go.AddComponent<NewClap>().clapResources = resources;
            var rendering = go.AddComponent<SpriteAnimationRendering>();
            var renderer = new GameObject("Renderer");
            renderer.transform.SetParent(go.transform, false);
            rendering.renderers.Add(renderer.AddComponent<SpriteRenderer>());
            // A clapper waits for its next animation once one ends, as NewClap expects.
            go.AddComponent<SpriteAnimationPlayer>().endMode = SpriteAnimationPlayer.EndMode.WaitForAllUnits;
            go.AddComponent<SpriteAnimationPlayerEvents>();
            var audio = go.AddComponent<NewClapAudio>();
            audio.clapSound = Sound("clap");
            audio.prepareSound = Sound("prepareclap");
            go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        });
        // The instantiator is ready once a frame has run.
        FrameLoop.Frame();
        var row = SceneObject<Transform>();
        var spawner = SceneObject<SpawnGroupTarget>(s => s.targetGroupObject = row.gameObject);
        spawner.gameObject.AddComponent<SpawnInstantiatorReference>().instantiatorObject = Manager.clapInstantiator.gameObject;
        spawner.gameObject.AddComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.Clap;
        if (startClapping) spawner.gameObject.AddComponent<CharacterSpawnSetting_StartClapping>();
        return xs.Select(x => CharacterSpawnUtils.Spawn(spawner.gameObject, new Vector2(x, 0)).GetComponent<NewClap>()).ToArray();
    }

    /// <summary>
    /// A spawner of type T under the current game scene, spawning walking characters into group.
    /// </summary>
    public static T Spawner<T>(CharacterGroup group, System.Action<T> setup = null) where T : Component => SceneObject<T>(spawner =>
    {
        spawner.gameObject.AddComponent<SpawnInstantiatorReference>();
        spawner.gameObject.AddComponent<SpawnGroupTarget>().targetGroupObject = group.gameObject;
        spawner.gameObject.AddComponent<CharacterRepresentationTypeComponent>().type = CharacterRepresentationType.WalkRun;
        setup?.Invoke(spawner);
    });

    /// <summary>
    /// Gives the manager a falling instantiator: a falling object with one fall angle, its landing
    /// animations and sounds, and a key object dropping from height 20 under gravity.
    /// </summary>
    public static void FillFalling()
    {
        Manager.fallingInstantiator = Instantiator("Falling", Manager.transform, Prefab("Falling", go =>
        {
            var key = new GameObject("Key");
            key.transform.SetParent(go.transform, false);
            key.AddComponent<PhysicsBody1D>().position = 20;
            key.AddComponent<PhysicsConstantForce1D>().force = -40;
            key.AddComponent<SpriteAnimationPlayer>();
            go.AddComponent<FallingCharacter>().fallingObject = key;
            go.AddComponent<SpriteAnimationPlayer>();
            var animations = go.AddComponent<FallingAnimations>();
            animations.angles = new List<float> { 270 };
            foreach (var field in typeof(FallingAnimations).GetFields())
                if (field.FieldType == typeof(List<SpriteAnimation>)) field.SetValue(animations, new List<SpriteAnimation> { Anim(field.Name, 5) });
            var audio = go.AddComponent<FallingCharacterAudio>();
            audio.impactSound = Sound("impact");
            audio.wooshSound = Sound("woosh");
        }));
        // The instantiator sets itself up on the next update.
        FrameLoop.Frame();
    }

    /// <summary>
    /// Gives the manager an instantiator of characters falling into a hole: a spinning body the
    /// pointer can touch, with an input switch that is released after holdDelay.
    /// </summary>
    public static void FillFallingInHole()
    {
        Manager.fallingInHoleInstantiator = Instantiator("Falling In Hole", Manager.transform, Prefab("Falling In Hole", go =>
        {
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 2;
            go.AddComponent<CharacterFallingInHole>();
            go.AddComponent<CharacterFallingInHoleInputSwitch>();
            go.AddComponent<CharacterFallingInHoleInputAutoRelease>().holdDelay = 1;
        }));
        FrameLoop.Frame();
    }

    /// <summary>
    /// Gives the manager a diving character instantiator: a body without gravity seen from above,
    /// an upper and a lower body renderer, one animation variant, steering off until selected.
    /// </summary>
    public static void FillDive()
    {
        var animations = ScriptableObject.CreateInstance<DiveCharacterAnimationsAsset>();
        var variant = new DiveCharacterAnimationsAsset.AnimationGroup();
        foreach (var field in typeof(DiveCharacterAnimationsAsset.AnimationGroup).GetFields())
            field.SetValue(variant, Anim("dive " + field.Name));
        animations.variants.Add(variant);
        Manager.diveInstantiator = Instantiator("Dive", Manager.transform, Prefab("Dive", go =>
        {
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<CircleCollider2D>();
            go.AddComponent<DiveControlledCharacter>().enabled = false;
            go.AddComponent<DiveCharacterMovementTarget>();
            go.AddComponent<DiveCharacterAnimationState>();
            go.AddComponent<SimpleHoleObjectState>();
            go.AddComponent<SimpleHoleReference>();
            go.AddComponent<SimpleHoleSelector>().enabled = false;
            go.AddComponent<SimpleHoleObjectStatePrecise>().enabled = false;
            go.AddComponent<DiveCharacterSlowdownForce>();
            go.AddComponent<DiveCharacterRotationSpring>();
            go.AddComponent<DiveCharacterAnimations>().animationsAsset = animations;
            go.AddComponent<BoundsState>();
            TwoRenderers(go);
            go.AddComponent<SpriteAnimationPlayer>();
        }));
        FrameLoop.Frame();
    }

    /// <summary>
    /// Gives the manager a swimming character instantiator (a body seen from above with its
    /// physics and input colliders and an animation object bobbing on the water) and the splash
    /// manager its splash effects.
    /// </summary>
    public static void FillSwim()
    {
        Manager.swimmingInstantiator = Instantiator("Swim", Manager.transform, Prefab("Swim", go =>
        {
            var body = go.AddComponent<Rigidbody2D>();
            body.gravityScale = 0;
            body.drag = 5;
            GameObject Child(string name)
            {
                var child = new GameObject(name);
                child.transform.SetParent(go.transform, false);
                return child;
            }
            var colliders = go.AddComponent<SwimCharacterColliderReferences>();
            colliders.physicsCollider = Child("Physics");
            colliders.physicsCollider.AddComponent<CircleCollider2D>().radius = 0.5f;
            colliders.physicsCollider.layer = LayerMask.NameToLayer("PHYSICS1");
            colliders.inputCollider = Child("Input");
            var input = colliders.inputCollider.AddComponent<CircleCollider2D>();
            input.radius = 1.5f;
            input.isTrigger = true;
            colliders.effectorCollider = Child("Effector");
            var animation = Child("Animation");
            animation.AddComponent<SpriteAnimationPlayer>();
            go.AddComponent<SwimCharacterAnimationTarget>().animationObject = animation;
            var animations = go.AddComponent<SwimAnimations>();
            animations.fallingAnims = new List<SpriteAnimation> { Anim("swimFalling") };
            animations.swimmingIdleAnims = new List<SpriteAnimation> { Anim("swimIdle") };
            animations.swimmingSingAnims = new List<SpriteAnimation> { Anim("swimSing") };
            go.AddComponent<SwimCharacterPhysics>();
            go.AddComponent<SwimCharacterState>();
            go.AddComponent<WaterSurfaceSplashState>();
        }));
        var splashes = FirstInstance<SplashManager>.Object;
        InstantiatorComponent Splash(string name) => Instantiator(name, splashes.transform, Prefab(name, go => { }));
        splashes.splashInstantiator = Splash("Splash");
        splashes.waveInstantiator = Splash("Wave");
        splashes.plungeInstantiator = Splash("Plunge");
        splashes.surfaceInstantiator = Splash("Surface");
        splashes.soundWaveInstantiator = Splash("Sound Wave");
        FrameLoop.Frame();
    }

    /// <summary>
    /// Gives the manager a squeezing character (a light grabbable body held in its hole by a spring to a
    /// fixed anchor, its squeeze animation chosen by how far the body is pulled) and the puppet it
    /// turns into once out.
    /// </summary>
    public static void FillSqueeze()
    {
        Manager.squeezeInstantiator = Instantiator("Squeeze", Manager.transform, Prefab("Squeeze", go =>
        {
            Rigidbody2D Body(string name, bool kinematic)
            {
                var child = new GameObject(name);
                child.transform.SetParent(go.transform, false);
                child.transform.localPosition = new Vector3(0, 1, 0);
                var body = child.AddComponent<Rigidbody2D>();
                body.gravityScale = 0;
                body.isKinematic = kinematic;
                return body;
            }
            var anchor = Body("Anchor", true);
            var pulled = Body("Body", false);
            pulled.mass = 0.1f;
            pulled.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
            pulled.gameObject.AddComponent<Grabbable>().grabEnabled = false;
            pulled.gameObject.AddComponent<PhysicalGrabbable>();
            var spring = pulled.gameObject.AddComponent<SpringJoint2D>();
            spring.connectedBody = anchor;
            spring.autoConfigureDistance = false;
            spring.distance = 0;
            var input = go.AddComponent<SqueezeInput>();
            input.physicsSourceObject = input.physicsColliderObject = pulled.gameObject;
            go.AddComponent<SqueezeCharacter>();
            go.AddComponent<SqueezeCharacterAnimations>().squeeze = new List<SpriteAnimation> { Anim("squeeze", 60) };
            go.AddComponent<SqueezeAnimationId>();
            go.AddComponent<SpriteAnimationPlayer>();
            go.AddComponent<CharacterRepresentation>();
        }));
        Manager.squeezePuppetInstantiator = Instantiator("Puppet", Manager.transform, Prefab("Puppet", go =>
        {
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<CircleCollider2D>();
        }));
        FrameLoop.Frame();
    }

    /// <summary>
    /// A builder of Level 1 as the host registers it (its scene object with the entry point), with
    /// the objects content adds under the scene object as its scene file would hold them.
    /// </summary>
    public static System.Action Level1(System.Action<Transform> content) => () =>
    {
        var scene = new GameObject("Level 1");
        scene.SetActive(false);
        scene.AddComponent<GameScene>();
        scene.AddComponent<EntryPointMarker>();
        scene.AddComponent<EntryPointAddressComponent>().address = new EntryPointAddress { localId = 0, sceneId = 1 };
        content(scene.transform);
    };

    /// <summary>
    /// The upper and lower body renderers a character's animation rendering draws on.
    /// </summary>
    static void TwoRenderers(GameObject go)
    {
        var rendering = go.AddComponent<SpriteAnimationRendering>();
        for (int i = 0; i < 2; i++)
        {
            var renderer = new GameObject("Renderer " + i);
            renderer.transform.SetParent(go.transform, false);
            rendering.renderers.Add(renderer.AddComponent<SpriteRenderer>());
        }
    }
}
