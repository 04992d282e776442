using System;

/// <summary>
/// Marks a system that also runs when the application is not playing.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class RunInEditModeAttribute : Attribute
{
}
