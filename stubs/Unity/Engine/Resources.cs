// Stand-in for the Unity engine, written for this project: the Resources folder is what the caller
// registers (Register: a path and the asset found there); Load returns it, or null.
// FindObjectsOfTypeAll finds the components of every live object, active or not, prefabs included.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) && asset ? asset : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => World.gameObjects
            .Where(g => !g.isDestroyed)
            .SelectMany(g => g.components.Cast<Object>().Prepend(g))
            .OfType<T>()
            .Where(o => o)
            .ToArray();

        internal static void Reset() => assets.Clear();
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }
}
