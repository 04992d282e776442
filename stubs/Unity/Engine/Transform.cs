// Stand-in for the Unity engine, written for this project: the Transform hierarchy with local and
// world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;
        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        public bool hasChanged { get; set; } = true;

        internal void TakeOver(Transform old)
        {
            localPositionValue = old.localPositionValue;
            localRotationValue = old.localRotationValue;
            localScaleValue = old.localScaleValue;
            parentValue = old.parentValue;
            if (parentValue) parentValue.children[parentValue.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var child in children) child.parentValue = this;
        }

        public Vector3 localPosition
        {
            get => localPositionValue;
            set { localPositionValue = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get => localRotationValue;
            set { localRotationValue = value; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set { localScaleValue = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get => localRotationValue.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => parentValue ? parentValue.localToWorldMatrix.MultiplyPoint3x4(localPositionValue) : localPositionValue;
            set => localPosition = parentValue ? parentValue.worldToLocalMatrix.MultiplyPoint3x4(value) : value;
        }

        public Quaternion rotation
        {
            get => parentValue ? parentValue.rotation * localRotationValue : localRotationValue;
            set => localRotation = parentValue ? Quaternion.Inverse(parentValue.rotation) * value : value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation; Unity derives lossyScale from
        /// the full world matrix, so the two differ under a rotated parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => parentValue ? Vector3.Scale(parentValue.lossyScale, localScaleValue) : localScaleValue;

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.FromToRotation(Vector3.right, value);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);
                return parentValue ? parentValue.localToWorldMatrix * local : local;
            }
        }

        // Built level by level, as the engine does: a zero scale axis maps to 0 and the other axes
        // still invert, where the inverse of the whole singular matrix would be zero.
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                var inverseScale = new Vector3(Reciprocal(localScaleValue.x), Reciprocal(localScaleValue.y), Reciprocal(localScaleValue.z));
                var local = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, inverseScale)
                            * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRotationValue), Vector3.one)
                            * Matrix4x4.Translate(-localPositionValue);
                return parentValue ? local * parentValue.worldToLocalMatrix : local;
            }
        }

        private static float Reciprocal(float value) => value == 0f ? 0f : 1f / value;

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public Transform root => parentValue ? parentValue.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// Nothing here stops a transform from being made a child of itself or of its own
        /// descendant; Unity refuses such a parent and logs an error.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parentValue == newParent) return;
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;

            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = newParent ? newParent.lossyScale : Vector3.one;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            hasChanged = true;
            World.HierarchyActiveChanged(gameObject, wasActive);
        }

        private static float Divide(float a, float b) => b == 0f ? a : a / b;

        public int GetSiblingIndex() => parentValue ? parentValue.children.IndexOf(this) : World.RootIndex(gameObject);

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub; Unity reorders root objects among the
            // scene's roots as well.
            if (!parentValue) return;
            parentValue.children.Remove(this);
            parentValue.children.Insert(Mathf.Clamp(index, 0, parentValue.children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public bool IsChildOf(Transform other)
        {
            for (var t = this; t; t = t.parentValue)
            {
                if (t == other) return true;
            }
            return false;
        }

        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (!current) return null;
            }
            return current;
        }

        public void DetachChildren()
        {
            foreach (var child in children.ToArray()) child.SetParent(null);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        /// <summary>
        /// This stub adds to localPosition, so the move follows the parent's axes; Unity's
        /// Translate defaults to Space.Self and moves along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) => localPosition += translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotationValue * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public Vector3 TransformPoint(Vector3 point) => localToWorldMatrix.MultiplyPoint3x4(point);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 point) => worldToLocalMatrix.MultiplyPoint3x4(point);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public Vector3 TransformVector(Vector3 vector) => localToWorldMatrix.MultiplyVector(vector);
        public Vector3 InverseTransformVector(Vector3 vector) => worldToLocalMatrix.MultiplyVector(vector);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Here anchoredPosition is just localPosition's x and y; in Unity it is measured from the
        /// anchors' reference point, so the two agree only when that point sits at the parent's
        /// pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>The rectangle in local space: the anchors' share of the parent's size plus sizeDelta, around the pivot.</summary>
        public Rect rect
        {
            get
            {
                var size = sizeDelta;
                if (parent is RectTransform parentRect)
                {
                    var parentSize = parentRect.rect.size;
                    size += Vector2.Scale(parentSize, anchorMax - anchorMin);
                }
                return new Rect(-Vector2.Scale(size, pivot), size);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var delta = sizeDelta;
            delta[(int)axis] = size - (rect.size[(int)axis] - delta[(int)axis]);
            sizeDelta = delta;
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1,
        }
    }
}
