/*
 * Stands in for Transform, RectTransform (anchoredPosition = local position, rect = sizeDelta
 * centred) and RectTransformUtility (screen space = root canvas space, origin at its centre).
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
            {
                return;
            }
            var go = gameObject;
            var wasActive = go.activeInHierarchy;
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            SetParentInternal(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y),
                    Div(worldScale.z, parentScale.z));
            }
            PlayerLoop.ActiveChanged(go, wasActive);
        }

        internal void SetParentInternal(Transform p)
        {
            if (!ReferenceEquals(parentTransform, null))
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (!ReferenceEquals(p, null))
            {
                p.children.Add(this);
            }
        }

        // Transform turned RectTransform.
        internal void ReplaceWith(Transform other)
        {
            other.m_LocalPosition = m_LocalPosition;
            other.m_LocalRotation = m_LocalRotation;
            other.m_LocalScale = m_LocalScale;
            other.parentTransform = parentTransform;
            if (!ReferenceEquals(parentTransform, null))
            {
                parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            }
            other.children.AddRange(children);
            foreach (var child in children)
            {
                child.parentTransform = other;
            }
            children.Clear();
            parentTransform = null;
        }

        public void SetAsLastSibling()
        {
            if (!ReferenceEquals(parentTransform, null))
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Add(this);
            }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(parentTransform, null) ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(parentTransform, null) ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
            set { m_LocalRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(parentTransform, null) ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return ReferenceEquals(parentTransform, null) ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = ReferenceEquals(parentTransform, null) ? point : parentTransform.InverseTransformPoint(point);
            var q = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        /// <summary>
        /// Unity measures anchoredPosition from the anchors and pivot rather than the parent's
        /// origin. Here anchors and pivot play no part, so it is just the local x and y, and
        /// setting it keeps z.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        /// <summary>
        /// This is always centred as if the pivot were 0.5 and always the size of sizeDelta; for
        /// example, sizeDelta (200, 50) gives x -100, y -25, width 200, height 50. In Unity,
        /// stretched anchors or another pivot change it.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); }
        }
    }

    public static class RectTransformUtility
    {
        // Screen space is root canvas space; the camera is not used.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam,
            out Vector2 localPoint)
        {
            Transform rootCanvas = null;
            for (var t = (Transform)rect; !ReferenceEquals(t, null); t = t.parent)
            {
                if (t.GetComponent<Canvas>() != null)
                {
                    rootCanvas = t;
                }
            }
            Vector3 world = ReferenceEquals(rootCanvas, null) ? (Vector3)screenPoint : rootCanvas.TransformPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            // Always true, whereas Unity returns false when the point cannot be projected onto the
            // rectangle's plane; the loop above keeps the outermost ancestor that has a Canvas.
            return true;
        }
    }
}
