/*
 * Holds the frame tick state. The runtime fields are non-serialized, and fps is serialized with a
 * default of 24. The debug input system writes the mode, fastForward, skipFrame and blockEscape
 * flags. FrameTickSystem reads isTick, and TimeManagerSystem copies time into a static field.
 */
using System;
using UnityEngine;
using UnityObject = UnityEngine.Object;

public class FrameTickManager : AutoSystemData<FrameTickManager>
{
    [NonSerialized]
    public float tickDeltaTime;
    [NonSerialized]
    public float time;
    [NonSerialized]
    public float localTime;
    [NonSerialized]
    public UpdateMode updateMode;
    [NonSerialized]
    public bool updateEveryFrame;
    [NonSerialized]
    public bool skipFrame;
    [NonSerialized]
    public int tickCount;
    [NonSerialized]
    public float tickReferenceTime;
    [NonSerialized]
    public int skippedTickCount;
    [NonSerialized]
    public bool isTick;
    [NonSerialized]
    public bool fastForward;
    [NonSerialized]
    public bool blockEscape;
    [NonSerialized]
    public float realTickDeltaTime;

    public int fps = 24;

    public enum UpdateMode
    {
        Auto,
        Manual,
        /// <summary>
        /// These aliases share values with Auto and Manual, so OnFrame equals Auto and
        /// OnPostPhysics equals Manual.
        /// </summary>
        OnFrame = Auto,
        OnPostPhysics = Manual,
    }
}
