using System;
using UnityEngine;

/// <summary>
/// A system made once per pool: Register runs when the pool creates it, Unregister when the pool
/// destroys it.
/// </summary>
public abstract class SystemBase
{
    /// <summary>
    /// Lets systems nested in data components reach UnityEngine.Object's statics as Object,
    /// which the data component's own static Object would hide otherwise.
    /// </summary>
    protected abstract class Object : UnityEngine.Object {}

    private bool? runsInEditMode;

    /// <summary>
    /// Out of play mode only systems marked RunInEditMode run or react.
    /// </summary>
    internal bool CanRun
    {
        get
        {
            if (Application.isPlaying) return true;
            runsInEditMode ??= Attribute.IsDefined(GetType(), typeof(RunInEditModeAttribute));
            return runsInEditMode.Value;
        }
    }

    public virtual void Register()
    {
    }

    public virtual void Unregister()
    {
    }
}
