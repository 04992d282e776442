using System;
using System.Collections.Generic;

/// <summary>
/// The top-level system groups of the game, named for tools; nothing runs from this list.
/// </summary>
public static class RootSystems
{
    public static readonly List<Type> rootSystemTypes = new List<Type>();
}
