// Stand-in for the Unity engine: Transform hierarchy with real vector and quaternion maths, and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform Root => parentRef == null ? this : parentRef.Root;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => parentRef == null ? m_LocalPosition : parentRef.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef == null ? m_LocalRotation : parentRef.rotation * m_LocalRotation;
            set => m_LocalRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentRef == null ? m_LocalScale : Vector3.Scale(parentRef.lossyScale, m_LocalScale);

        public Transform parent { get => parentRef; set => SetParent(value, true); }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (!gameObject.destroyed) gameObject.RefreshTree();
        }

        internal void SetParentRaw(Transform parent)
        {
            if (parentRef != null) Engine.RemoveRef(parentRef.children, this);
            parentRef = parent;
            parent?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return parentRef == null ? local : parentRef.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentRef != null) point = parentRef.InverseTransformPoint(point);
            var p = Quaternion.Inverse(m_LocalRotation) * (point - m_LocalPosition);
            return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
        }

        /// <summary>
        /// A root Transform is left where it is. Unity reorders it among its scene's root objects
        /// instead.
        /// </summary>
        public void SetAsFirstSibling() { if (parentRef == null) return; Engine.RemoveRef(parentRef.children, this); parentRef.children.Insert(0, this); }
        public void SetAsLastSibling() { if (parentRef == null) return; Engine.RemoveRef(parentRef.children, this); parentRef.children.Add(this); }
        /// <summary>
        /// A root Transform always reports 0 here, while Unity gives its index among the scene's
        /// roots.
        /// </summary>
        public int GetSiblingIndex() => parentRef == null ? 0 : parentRef.children.FindIndex(x => ReferenceEquals(x, this));

        static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        internal virtual void CopyLocal(Transform from)
        {
            m_LocalPosition = from.m_LocalPosition;
            m_LocalRotation = from.m_LocalRotation;
            m_LocalScale = from.m_LocalScale;
        }

        /// <summary>A RectTransform replacing a plain Transform keeps its place in the hierarchy.</summary>
        internal void TakeOver(Transform old)
        {
            CopyLocal(old);
            if (old.parentRef != null)
            {
                int index = old.parentRef.children.IndexOf(old);
                parentRef = old.parentRef;
                parentRef.children[index] = this;
            }
            foreach (var child in old.children) { child.parentRef = this; children.Add(child); }
        }

        internal override void DestroyComponent() => destroyed = true;
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// <summary>
        /// The rect is always centred on the pivot, so pivot and anchors are ignored. Unity's rect
        /// depends on the pivot.
        /// </summary>
        public Rect rect => new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform r) m_SizeDelta = r.m_SizeDelta;
        }
    }

    public sealed class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
