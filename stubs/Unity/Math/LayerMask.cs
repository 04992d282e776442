// Stand-in for the Unity engine (UnityEngine.LayerMask), written for this project.
// The layer names, which Unity keeps in the project settings, are a table here: the built-in
// names are set and SetLayerName adds the project's own.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        static readonly string[] s_Names = new string[32];
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>();

        static LayerMask()
        {
            SetLayerName(0, "Default");
            SetLayerName(1, "TransparentFX");
            SetLayerName(2, "Ignore Raycast");
            SetLayerName(4, "Water");
            SetLayerName(5, "UI");
        }

        public static void SetLayerName(int layer, string name)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer));
            var old = s_Names[layer];
            if (old != null) s_Layers.Remove(old);
            s_Names[layer] = string.IsNullOrEmpty(name) ? null : name;
            if (!string.IsNullOrEmpty(name)) s_Layers[name] = layer;
        }

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName)
            => layerName != null && s_Layers.TryGetValue(layerName, out var layer) ? layer : -1;
    }
}
