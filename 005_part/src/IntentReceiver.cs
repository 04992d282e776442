using System;
using UnityEngine;

/// <summary>
/// Holds what a character is asked to do. Every change, a new intent or a finished one, is
/// announced through OnCurrentIntentChanged with the new intent, or null once it is finished.
/// </summary>
public class IntentReceiver : AutoSystemData<IntentReceiver>, IPoolInitHandler
{
    public IIntent currentIntent { get; private set; }

    public event Action<IIntent> OnCurrentIntentChanged;

    /// <summary>
    /// Replaces the current intent; the replaced one is dropped without finishing.
    /// </summary>
    public void Do(IIntent intent)
    {
        currentIntent = intent;
        OnCurrentIntentChanged?.Invoke(currentIntent);
    }

    public void FinishCurrentIntent()
    {
        Do(null);
    }

    /// <summary>
    /// Finishes the current intent only when it is a T, so a state does not end an intent that
    /// replaced its own.
    /// </summary>
    public void FinishCurrentIntentFiltered<T>() where T : IIntent
    {
        if (currentIntent is T)
        {
            FinishCurrentIntent();
        }
    }

    /// <summary>
    /// A pooled character starts without an intent.
    /// </summary>
    public void InitFromPoolBeforeEnable()
    {
        currentIntent = null;
    }
}
