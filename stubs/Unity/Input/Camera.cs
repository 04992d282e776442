// Stand-in for the Unity engine, written for this project: a camera looking along its Transform's
// forward, orthographic or perspective, converting between world, viewport and screen points
// against Screen's size. Screen and world points carry in z the distance along the camera's
// forward, as Unity's do. Camera.main is the first enabled camera tagged MainCamera.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        private float? aspectValue;

        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The part of the screen drawn to, in viewport units (0..1).</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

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

        public Rect pixelRect
        {
            get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
            set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
        }

        public int pixelWidth => Mathf.RoundToInt(pixelRect.width);
        public int pixelHeight => Mathf.RoundToInt(pixelRect.height);

        /// <summary>Width over height of the pixel rect, unless set.</summary>
        public float aspect
        {
            get => aspectValue ?? (pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f);
            set => aspectValue = value;
        }

        public void ResetAspect() => aspectValue = null;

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

        public Vector3 WorldToViewportPoint(Vector3 position)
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

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        /// <summary>A ray from the near plane through the viewport point: along forward when orthographic, from the camera outward otherwise.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            var origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
