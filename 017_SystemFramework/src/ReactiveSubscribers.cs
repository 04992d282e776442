using System;
using System.Collections.Generic;
using UnityEngine;

namespace Playables.SystemFramework
{
    /// <summary>
    /// The reactive systems of one type, called synchronously in the order they registered.
    /// </summary>
    public static class ReactiveSubscribers<T> where T : Component
    {
        public static readonly List<Action<T>> onEnable  = new List<Action<T>>();
        public static readonly List<Action<T>> onDisable = new List<Action<T>>();

        public static void Enabled(T obj)  => Call(onEnable, obj);
        public static void Disabled(T obj) => Call(onDisable, obj);

        private static void Call(List<Action<T>> subscribers, T obj)
        {
            // A copy, so a callback that creates or destroys systems does not break the walk.
            foreach (var subscriber in subscribers.ToArray())
            {
                subscriber(obj);
            }
        }
    }
}
