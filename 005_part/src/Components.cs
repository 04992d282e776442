/*
 * Data components for a finished flag, a last-input time, and the hover and press state the input
 * feedback systems use to scale target objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinishedState : AutoSystemData<FinishedState>
{
    public bool isFinished;
}

public class LastInputTime : AutoSystemData<LastInputTime>
{
    /// <summary>
    /// The time starts far in the past rather than at zero.
    /// </summary>
    internal float lastInputTime = -1e10f;
}

public class InputFeedback : AutoSystemData<InputFeedback>, IPoolInitHandler
{
    internal InputState inputStateCached;
    public List<GameObject> targetObjects = new List<GameObject>();
    public float scaleAdd = 0.02f;
    public float timeForFullScale = 0.1f;

    internal bool showFeedback;

    internal bool isOver, isPressed;
    internal float scale;
    internal bool lastShowFeedback;

    void Awake()
    {
        this.inputStateCached = GetComponent<InputState>();
    }

    /// <summary>
    /// Resets hover, press and scale, so an object reused from the pool starts unscaled before the
    /// enable system applies its size.
    /// </summary>
    public void InitFromPoolBeforeEnable()
    {
        showFeedback = false;
        isOver = false;
        isPressed = false;
        lastShowFeedback = false;
        scale = 1;
    }
}
