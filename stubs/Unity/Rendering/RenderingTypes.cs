// Stand-in for the Unity engine, written for this project: render textures, material property
// blocks and the camera sort mode, as plain data; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTextureFormat format { get; }
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;

        /// <summary>
        /// The depth argument is ignored in this stub, unlike Unity, which uses it as the bit count
        /// of the texture's depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }
    }

    public enum RenderTextureFormat
    {
        R8 = 16,
    }

    /// <summary>Per-renderer shader values, kept by name.</summary>
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Clear() => values.Clear();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public void SetMatrix(string name, Matrix4x4 value) => values[name] = value;
        public void SetTexture(string name, Texture value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0f;

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            values.Clear();
            foreach (var pair in other.values) values[pair.Key] = pair.Value;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum OpaqueSortMode
    {
        Default = 0,
        NoDistanceSort = 2,
    }
}
