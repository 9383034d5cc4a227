// Plain stand-in of the Unity engine: Transform and RectTransform (plain stored values; world position = parent's + local).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalEuler;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part == "..") { t = t.m_Parent; if (t == null) return null; continue; }
                t = t.m_Children.Find(c => c.m_GameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || (p != null && p.IsChildOf(this))) return;
            Vector3 pos = position; Quaternion rot = rotation, oldParentRot = m_Parent?.rotation ?? Quaternion.identity;
            bool was = m_GameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            // With worldPositionStays only position and rotation are kept here. localScale is
            // never adjusted, while Unity rescales it to keep the world scale under a scaled
            // parent.
            if (worldPositionStays)
            {
                position = pos;
                if (!oldParentRot.Equals(p?.rotation ?? Quaternion.identity)) rotation = rot; // keeps the euler angles as set when nothing turns
            }
            Engine.ActivationChanged(m_GameObject, was);
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 position
        {
            // World position here only adds up the parents' local positions. Unity also applies
            // each parent's rotation and scale.
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; m_LocalEuler = value.eulerAngles; } }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 localEulerAngles
        {
            get => new Vector3(Mathf.Repeat(m_LocalEuler.x, 360), Mathf.Repeat(m_LocalEuler.y, 360), Mathf.Repeat(m_LocalEuler.z, 360));
            set { m_LocalEuler = value; m_LocalRotation = Quaternion.Euler(value); }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
    }

    // Stand-in simplification: every GameObject's transform is a RectTransform; anchoredPosition is localPosition's x/y.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        public Rect rect
        {
            get
            {
                var size = sizeDelta;
                if (m_Parent is RectTransform p) size += Vector2.Scale(anchorMax - anchorMin, p.rect.size);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera argument, rotation and scale are ignored, and the call always returns
            // true. Unity returns false when the point cannot reach the rectangle's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
