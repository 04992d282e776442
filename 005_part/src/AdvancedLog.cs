using UnityEngine;

/// <summary>
/// A logger with a prefix, kept in a static field named Debug so that a class's Debug.Log calls
/// go through it. Messages are written through UnityEngine.Debug as "[prefix] message"; in debug
/// mode only in debug builds.
/// </summary>
public class AdvancedLog
{
    public enum Mode
    {
        Enabled,
        Verbose,
        Console,
        debug,
    }

    public string prefix;
    public Mode mode;

    public AdvancedLog(string prefix)
    {
        this.prefix = prefix;
    }

    bool IsOn => mode != Mode.debug || Debug.isDebugBuild;

    public void Log(object message)
    {
        if (IsOn)
            Debug.Log(Format(message));
    }

    public void LogWarning(object message)
    {
        if (IsOn)
            Debug.LogWarning(Format(message));
    }

    string Format(object message) => string.IsNullOrEmpty(prefix) ? $"{message}" : $"[{prefix}] {message}";
}
