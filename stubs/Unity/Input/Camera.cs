// Stand-in for the Unity engine, written for this project: a camera looking along its Transform's
// forward, orthographic or perspective, drawing to the whole screen, converting between world,
// viewport and screen points against Screen's size. Screen and world points carry in z the
// distance along the camera's forward, as Unity's do. Camera.main is the first enabled camera
// tagged MainCamera. Nothing is drawn: rendering (once a frame for every enabled camera, or on
// Render) calls the onPreCull and onPreRender callbacks and counts the render.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        public delegate void CameraCallback(Camera cam);

        /// <summary>Called for each camera as it renders: before culling, then before drawing.</summary>
        public static event CameraCallback onPreCull, onPreRender;

        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;
        public int targetDisplay;
        public Rendering.OpaqueSortMode opaqueSortMode;

        /// <summary>How many times the camera has rendered.</summary>
        public int renderCount { get; private set; }

        public Camera()
        {
            all.Add(this);
        }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.isDestroyed);
                foreach (var camera in all)
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        public float aspect => targetTexture ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height;

        /// <summary>Nothing is drawn: the callbacks are called and the render counted.</summary>
        public void Render()
        {
            onPreCull?.Invoke(this);
            onPreRender?.Invoke(this);
            renderCount++;
        }

        public void ResetWorldToCameraMatrix() { }
        public void ResetProjectionMatrix() { }

        /// <summary>The frame loop renders every enabled camera once a frame, after LateUpdate.</summary>
        internal static void RenderAll()
        {
            all.RemoveAll(c => c.isDestroyed);
            foreach (var camera in all.ToArray())
            {
                if (camera.isActiveAndEnabled) camera.Render();
            }
        }

        internal static void Reset()
        {
            all.Clear();
            onPreCull = onPreRender = null;
        }

        /// <summary>Half the view's height at distance z from the camera.</summary>
        private float HalfHeight(float z) => orthographic ? orthographicSize : z * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z);
            float x = (position.x * 2f - 1f) * halfHeight * aspect;
            float y = (position.y * 2f - 1f) * halfHeight;
            var t = transform;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }

        private Vector3 WorldToViewportPoint(Vector3 position)
        {
            var t = transform;
            var offset = position - t.position;
            float z = Vector3.Dot(offset, t.forward);
            float halfHeight = HalfHeight(z);
            if (halfHeight == 0f) return new Vector3(0.5f, 0.5f, z);
            float x = Vector3.Dot(offset, t.right) / (halfHeight * aspect);
            float y = Vector3.Dot(offset, t.up) / halfHeight;
            return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, z);
        }

        private static Vector3 ScreenToViewport(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewport(position));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        /// <summary>A ray from the near plane through the screen point: along forward when orthographic, from the camera outward otherwise.</summary>
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewport(position));

        public Ray ViewportPointToRay(Vector3 viewport)
        {
            var origin = ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }
}
