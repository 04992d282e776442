// Stand-in for the Unity engine, written for this project: renderers, sprites and materials are
// plain data holders; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Renderers, sprites, materials and textures held as plain data, with bounds worked out from
    /// transform and sprite.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        public Material material
        {
            // Unlike Unity, where reading material gives the renderer its own copy of the shared
            // material, this stub returns sharedMaterial itself.
            get => sharedMaterial;
            set => sharedMaterial = value;
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        [System.NonSerialized] private readonly MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();

        public void SetPropertyBlock(MaterialPropertyBlock properties) => propertyBlock.CopyFrom(properties);
        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.CopyFrom(propertyBlock);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public bool flipY;
        public Color color = Color.white;

        public override Bounds bounds => sprite
            ? new Bounds(transform.TransformPoint(sprite.bounds.center), Vector3.Scale(sprite.bounds.size, transform.lossyScale))
            : base.bounds;
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Texture2D texture { get; private set; }

        public Bounds bounds => new Bounds((rect.size * 0.5f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>Holds its pixels; Apply, the upload to the GPU, is counted.</summary>
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public int applyCount { get; private set; }

        public Texture2D(int width, int height) => Resize(width, height);

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        /// <summary>
        /// This stub always clamps out-of-range coordinates and ignores wrapMode, which Unity uses
        /// to choose between clamping and repeating.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void Apply() => applyCount++;
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public enum FilterMode
    {
        Bilinear = 1,
        Trilinear = 2,
    }
}
