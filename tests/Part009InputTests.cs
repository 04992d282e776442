/*
 * Runs the input handling end to end. The manager creates a mouse or touch handle and gives it a
 * world position, a press state, a pointed-at object and touched objects. Events are then copied
 * to the manager, to the hit object's InputEventCollection and to its pointer interfaces, with
 * grabbing and UI blocking on top. Each test uses the scene built in the constructor, sets Input
 * fields, advances whole frames and reads component state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using T = InputEventType;

/// <summary>
/// 009 input handles, run as the game runs them: its systems in 005's order (UpdateSystems.cs:55–81,
/// 414–416; ReactiveSystems.cs:40–41) under a test group, one frame of the stand-in's frame loop at a time.
/// </summary>
public class Part009InputTests : IDisposable
{
    /// <summary>
    /// The order matters: positions come before press state, press state before raycasts and UI
    /// checks, and events are generated, collected and copied before the grab systems run and
    /// before handles are destroyed last.
    /// </summary>
    class InputSystems : UpdateSystemGroup
    {
        public InputSystems()
        {
            AddSystem<InputEventCollectionCleanupSystem>();
            AddSystem<InputManagerCreateHandlesSystem>();
            AddSystem<InputHandleFromUnitySourceSystem>();
            AddSystem<InputHandlePrePositionSystem>();
            AddSystem<InputHandleRaycastToPositionSystem>();
            AddSystem<InputHandleTransformToPositionState.Sys>();
            AddSystem<InputHandlePositionSystem>();
            AddSystem<InputHandlePrePressStateSystem>();
            AddSystem<InputHandlePressStateFromUnitySystem>();
            AddSystem<InputHandlePreparePressStateForDestroySystem>();
            AddSystem<CancelPressOverUISystem>();
            AddSystem<InputHandlePressStateSystem>();
            AddSystem<InputHandleRaycastToObjectSystem>();
            AddSystem<InputHandleTouchSystem>();
            AddSystem<InputHandleUISystem>();
            AddSystem<InputHandleGeneratePressedEventsSystem>();
            AddSystem<InputHandleGenerateGrabEventsSystem>();
            AddSystem<InputHandleGenerateTouchEventsSystem>();
            AddSystem<InputHandleEventCollector.Sys>();
            AddSystem<CopyEventsFromHandlesToManagerSystem>();
            AddSystem<CopyEventsFromHandlesToTargetsSystem>();
            AddSystem<InputManagerSendInterfaceEventsSystem>();
            AddSystem<UpdateGrabbableSystem>();
            AddSystem<PhysicsGrabbableSystem>();
            AddSystem<CleanupReleasedGrabbablesSystem>();
            AddSystem<ResetGrabbedStateAfterRelease>();
            AddSystem<InputManagerDestroyHandlesSystem>();
        }
    }

    class InputReactiveSystems : UpdateSystemGroup
    {
        public InputReactiveSystems()
        {
            AddSystem<ReactiveInputEventCollectionCleanupSystem>();
            AddSystem<ReactiveCleanupReleasedGrabbablesSystem>();
        }
    }

    /// <summary>
    /// Hooks the input group into the MonoBehaviour Update call, so the group runs once for each
    /// Update that a frame delivers.
    /// </summary>
    class Runner : MonoBehaviour
    {
        internal InputSystems systems;
        void Update() => systems.OnUpdate();
    }

    /// <summary>
    /// An empty Graphic, so the button object has something for the UI raycast to hit.
    /// </summary>
    class Panel : Graphic { }

    /// <summary>
    /// Records each custom pointer callback by name in call order, so a test can compare interface
    /// calls with an expected sequence.
    /// </summary>
    class Listener : MonoBehaviour, ICustomPointerClickEvent, ICustomPointerDownEvent, ICustomPointerUpEvent,
        ICustomPointerPressEvent, ICustomPointerOverEvent, ICustomPointerOutEvent, ICustomPointerOverPressedEvent,
        ICustomPointerOverUnpressedEvent, ICustomPointerOutPressedEvent, ICustomPointerOutUnpressedEvent
    {
        public readonly List<string> log = new List<string>();
        public void OnPointerClicked(GameObject handle) => log.Add("Click");
        public void OnPointerDown(GameObject handle) => log.Add("Down");
        public void OnPointerUp(GameObject handle) => log.Add("Up");
        public void OnPointerPressed(GameObject handle) => log.Add("Pressed");
        public void OnPointerOver(GameObject handle) => log.Add("Over");
        public void OnPointerOut(GameObject handle) => log.Add("Out");
        public void OnPointerOverPressed(GameObject handle) => log.Add("OverPressed");
        public void OnPointerOverUnpressed(GameObject handle) => log.Add("OverUnpressed");
        public void OnPointerOutPressed(GameObject handle) => log.Add("OutPressed");
        public void OnPointerOutUnpressed(GameObject handle) => log.Add("OutUnpressed");
    }

    readonly SystemsPool pool = new SystemsPool();
    readonly Camera cam;
    readonly InputManager manager;

    public Part009InputTests()
    {
        // Each frame lasts one fixed physics step (0.02 s by default), which the velocity and
        // joint tests turn into speeds and settle times.
        FrameLoop.Reset();
        FrameLoop.frameTime = Time.fixedDeltaTime;
        pool.GetOrCreateSystem<InputReactiveSystems>();
        // The MainCamera tag lets main-camera lookups find this camera. Orthographic at z = −10
        // keeps the z = 0 plane in view, so pixels map linearly onto world points.
        cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.orthographic = true;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        manager = new GameObject("Input").AddComponent<InputManager>();
        manager.gameObject.AddComponent<InputEventCollection>();
        // Input is enabled before the runner exists, so the first frame already has a mouse
        // handle.
        manager.enableInput = true;
        new GameObject("Game").AddComponent<Runner>().systems = pool.GetOrCreateSystem<InputSystems>();
    }

    public void Dispose()
    {
        pool.DestroyAllSystems();
        FrameLoop.Reset();
    }

    /// <summary>
    /// Puts the pointer over world point (x, y) by converting it to screen pixels. A null pressed
    /// leaves the button as it is, so a move alone doesn't release a held press.
    /// </summary>
    void Mouse(float x, float y, bool? pressed = null)
    {
        Input.mousePosition = cam.WorldToScreenPoint(new Vector3(x, y, 0f));
        if (pressed.HasValue) Input.SetMouseButton(0, pressed.Value);
    }

    /// <summary>
    /// The mouse handle is stored under key −1, while touch handles are keyed by finger id.
    /// </summary>
    GameObject Handle => manager.inputHandles[-1];
    InputHandlePressedState Press => Handle.GetComponent<InputHandlePressedState>();

    /// <summary>
    /// Each box gets its own InputEventCollection so copied events can be read back; size is the
    /// side of the square collider.
    /// </summary>
    static GameObject Box(string name, float x, float y, float size = 1f)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        go.AddComponent<InputEventCollection>();
        return go;
    }

    static T[] Events(GameObject go) => go.GetComponent<InputEventCollection>().events.Select(e => e.type).ToArray();

    // ---- jobs ----

    [Fact]
    public void MouseHandleIsCreatedFromThePoolAndReleasedWhenInputIsDisabled()
    {
        // The handle comes from the pool with keepAliveOnRelease set. Disabling input removes it
        // from the manager's map and deactivates it under the object named Pool instead of
        // destroying it.
        FrameLoop.Frame();
        var handle = Handle;
        Assert.Equal("Input Handle 4", handle.name);
        Assert.True(handle.activeSelf && manager.HasInput);
        Assert.True(handle.GetComponent<InputHandleInstanceState>().keepAliveOnRelease);
        manager.enableInput = false;
        FrameLoop.Frame();
        Assert.Empty(manager.inputHandles);
        Assert.False(handle.activeSelf);
        Assert.Equal("Pool", handle.transform.parent.name);
    }

    [Fact]
    public void ScreenPointBecomesAWorldPositionAndAVelocity()
    {
        // With the default orthographic size 5 and a 1920×1080 screen, pixel (1440, 810) lies a
        // quarter screen up and right of centre. That gives y = 270/540 × 5 = 2.5 and x = 480/960
        // × 5 × 16/9 ≈ 4.44. The first frame has no earlier position, so velocity is zero.
        Input.mousePosition = new Vector3(1440f, 810f);
        FrameLoop.Frame();
        var position = Handle.GetComponent<InputHandlePositionState>();
        LibAssert.Near(new Vector3(5f * 16f / 9f / 2f, 2.5f, 0f), position.position);
        LibAssert.Near(Vector3.zero, position.velocity);
        // 54 pixels is 54/540 × 5 = 0.5 world units in one 0.02 s frame, which is 25 units per
        // second.
        Input.mousePosition += new Vector3(54f, 0f);
        FrameLoop.Frame();
        LibAssert.Near(new Vector3(25f, 0f, 0f), position.velocity, 1e-2f);
        LibAssert.Near(position.position, manager.worldPos);
    }

    [Fact]
    public void PressGivesDownThenPressedThenUp()
    {
        // The handle exists before the button goes down, so the next frame is the press's first.
        FrameLoop.Frame();
        Input.SetMouseButton(0, true);
        FrameLoop.Frame();
        Assert.Equal((true, true, false), (Press.IsPointerPressed, Press.IsPointerDown, Press.IsPointerUp));
        FrameLoop.Frame();
        Assert.Equal((true, false, false), (Press.IsPointerPressed, Press.IsPointerDown, Press.IsPointerUp));
        Input.SetMouseButton(0, false);
        // The manager reports the release as well: Up on the release frame only, with Pressed and
        // Down both off.
        FrameLoop.Frame();
        Assert.Equal((false, false, true), (manager.IsPointerPressed, manager.IsPointerDown, manager.IsPointerUp));
    }

    [Fact]
    public void PointerObjectIsTheBodyOrItsRedirectAndTouchedObjectsComeWithinAGrowingRadius()
    {
        // The pointer hits the child's collider, but CurrentPointerObject is the object carrying
        // the rigidbody. Adding InputRedirect to that body swaps in its target on the next frame.
        var body = new GameObject("Body");
        body.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box("Part", 0f, 0f).transform.SetParent(body.transform);
        Mouse(0.2f, 0f);
        FrameLoop.Frame();
        Assert.Same(body, manager.CurrentPointerObject);
        var target = new GameObject("Target");
        body.AddComponent<InputRedirect>().target = target;
        FrameLoop.Frame();
        Assert.Same(target, manager.CurrentPointerObject);

        // The touch radius grows to a maximum of 1 over 0.2 s; at 0.05 s per frame that is 0.25
        // per frame from the press. Near's edge is 3.8 − 0.1 − 3 = 0.7 from the pointer, so
        // nothing is touched at 0.5 after two frames and Near is touched at 0.75 on the third.
        var near = new GameObject("Near");
        near.transform.position = new Vector3(3.8f, 0f, 0f);
        near.AddComponent<CircleCollider2D>().radius = 0.1f;
        manager.touchSettings = new TouchSettings { touchGrowTime = 0.2f, touchShrinkTime = 0.2f, maxTouchRadius = 1f };
        FrameLoop.frameTime = 0.05f;
        Mouse(3f, 0f, true);
        FrameLoop.Frames(2);
        Assert.Empty(manager.TouchedObjects);
        FrameLoop.Frame();
        Assert.Equal(0.75f, Handle.GetComponent<InputHandleTouchState>().currentTouchRadius, 4);
        Assert.Equal(new[] { near }, manager.TouchedObjects);
        // The press began two frames earlier, so this frame has Pressed and Touch but no Down.
        Assert.Equal(new[] { T.Pressed, T.Touch }, Events(Handle));
    }

    [Fact]
    public void EventsAreGeneratedCollectedAndCopiedToTheirTargets()
    {
        var a = Box("A", 0f, 0f);
        Mouse(0f, 0f, true);
        FrameLoop.Frame();
        // One press frame over A gives hover, press and touch events in this order, and the
        // manager gets the same list. Each event names the mouse handle and resolves its target to
        // A's collider.
        var pressFrame = new[] { T.Over, T.OverPressed, T.Down, T.Pressed, T.PressedOnObjectOnce, T.Touch };
        Assert.Equal(pressFrame, Events(a));
        Assert.Equal(pressFrame, Events(manager.gameObject));
        Assert.All(a.GetComponent<InputEventCollection>().events, e => Assert.Same(Handle, e.inputHandleObject));
        Assert.Same(a.GetComponent<BoxCollider2D>(), a.GetComponent<InputEventCollection>().events[0].GetTarget<BoxCollider2D>());
        // The next frame's list holds only Up and Click; the press frame's events are gone.
        Input.SetMouseButton(0, false);
        FrameLoop.Frame();
        Assert.Equal(new[] { T.Up, T.Click }, Events(a));
    }

    [Fact]
    public void EventsReachTheCustomPointerInterfacesOfTheTarget()
    {
        var listener = Box("A", 0f, 0f).AddComponent<Listener>();
        Mouse(0f, 0f, true);
        FrameLoop.Frame();
        // Only events with a matching interface reach the listener, so PressedOnObjectOnce and
        // Touch are absent.
        Assert.Equal(new[] { "Over", "OverPressed", "Down", "Pressed" }, listener.log);
        listener.log.Clear();
        Input.SetMouseButton(0, false);
        FrameLoop.Frame();
        // Up and Click arrive on the release frame, and Out and OutUnpressed arrive when the
        // pointer leaves A on the frame after; the log keeps both frames.
        Mouse(3f, 0f);
        FrameLoop.Frame();
        Assert.Equal(new[] { "Up", "Click", "Out", "OutUnpressed" }, listener.log);
    }

    [Fact]
    public void GrabbableIsGrabbedUpdatedAndReleased()
    {
        var a = Box("A", 0f, 0f);
        var grabbable = a.AddComponent<Grabbable>();
        Mouse(0f, 0f, true);
        // The press frame sets StartGrab on the handle, records the handle on the Grabbable and
        // marks it grabbed. The next frame switches to UpdateGrab.
        FrameLoop.Frame();
        var grab = Handle.GetComponent<InputHandleGrabState>();
        Assert.Equal((InputGrabState.StartGrab, a, true), (grab.grabState, grab.grabbedObj, grabbable.isGrabbed));
        Assert.Equal(new[] { Handle }, grabbable.grabbingHandles);
        Assert.Contains(T.StartGrab, Events(a));
        FrameLoop.Frame();
        Assert.Equal(InputGrabState.UpdateGrab, grab.grabState);
        Assert.Contains(T.UpdateGrab, Events(a));
        // On release the handle's grab state and grabbingHandles are cleared in the same frame,
        // while isGrabbed stays true until the following frame.
        Input.SetMouseButton(0, false);
        FrameLoop.Frame();
        Assert.Contains(T.EndGrab, Events(a));
        Assert.Equal((InputGrabState.NotGrabbed, null), (grab.grabState, grab.grabbedObj));
        Assert.Empty(grabbable.grabbingHandles);
        FrameLoop.Frame();
        Assert.False(grabbable.isGrabbed);
    }

    [Fact]
    public void PhysicalGrabbableIsDraggedByItsJoint()
    {
        var a = Box("A", 0f, 0f);
        a.AddComponent<Rigidbody2D>().gravityScale = 0f;
        a.AddComponent<Grabbable>();
        a.AddComponent<PhysicalGrabbable>();
        // Pressing 0.25 right of A's centre sets the joint's anchor to that local offset and its
        // target to the world press point. Zero gravity keeps A from falling.
        Mouse(0.25f, 0f, true);
        FrameLoop.Frame();
        var joint = a.GetComponent<TargetJoint2D>();
        LibAssert.Near(new Vector2(0.25f, 0f), joint.anchor);
        LibAssert.Near(new Vector2(0.25f, 0f), joint.target);
        Assert.Equal((false, 5f, 0.2f), (joint.autoConfigureTarget, joint.frequency, joint.dampingRatio));
        // The target moves to 2.25. After 1.5 s the anchor sits on the target, so the centre is at
        // 2.25 − 0.25 = 2.
        Mouse(2.25f, 0f);
        FrameLoop.Seconds(1.5f);
        LibAssert.Near(new Vector3(2f, 0f, 0f), a.transform.position, 0.02f);
        Input.SetMouseButton(0, false);
        FrameLoop.Frame();
        Assert.Null(a.GetComponent<TargetJoint2D>());
    }

    [Fact]
    public void PressStartingOverAnInteractableUIElementIsIgnored()
    {
        var a = Box("A", 0f, 0f);
        // The button sits at pixel (960, 540), the screen point of world (0, 0). The press over A
        // therefore also lands on the interactable Selectable and is cancelled: there is no press
        // state and no Down on A.
        var button = new GameObject("Button");
        button.AddComponent<Panel>();
        var selectable = button.AddComponent<Selectable>();
        button.transform.position = new Vector3(960f, 540f, 0f);
        Mouse(0f, 0f, true);
        FrameLoop.Frame();
        Assert.False(Press.IsPointerPressed);
        Assert.True(Handle.GetComponent<InputHandleUIState>().isOverUI);
        Assert.DoesNotContain(T.Down, Events(a));
        // Once the button is not interactable, the still-held mouse button counts as a press
        // starting on this frame, so Down appears.
        selectable.interactable = false;
        FrameLoop.Frame();
        Assert.True(Press.IsPointerDown);
        Assert.Contains(T.Down, Events(a));
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void TouchesGetOneHandleEachAndLiftedFingersArePooledAfterTheirUp()
    {
        // Touches replace the mouse: each finger gets a handle keyed by its fingerId, and both
        // start with Down.
        Input.touchSupported = true;
        Input.mousePresent = false;
        Input.touches.Add(new Touch { fingerId = 3, position = new Vector2(100f, 100f) });
        Input.touches.Add(new Touch { fingerId = 7, position = new Vector2(500f, 100f) });
        FrameLoop.Frame();
        Assert.Equal(new[] { 3, 7 }, manager.inputHandleIds);
        var three = manager.inputHandles[3];
        Assert.True(three.GetComponent<InputHandlePressedState>().IsPointerDown);
        // Lifting finger 3 removes its key and deactivates its handle in the same frame, and an Up
        // for that handle reaches the manager's collection.
        Input.touches.RemoveAt(0);
        FrameLoop.Frame();
        Assert.Equal(new[] { 7 }, manager.inputHandleIds);
        Assert.False(three.activeSelf);
        Assert.Contains(manager.GetComponent<InputEventCollection>().events, e => e.type == T.Up && e.inputHandleObject == three);
    }
}
