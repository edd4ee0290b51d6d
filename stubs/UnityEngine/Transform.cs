// Stand-in for Unity's engine (UnityEngine): Transform hierarchy and placement.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform m_Parent;
        /// <summary>
        /// Internal here, so scripts cannot use localRotation as in Unity and must go through
        /// rotation.
        /// </summary>
        internal Quaternion localRotation = Quaternion.identity;

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        // Scale moves no child: world = parent position + parent rotation * local position.
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition;
            set => localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 up => rotation * Vector3.up;
        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            for (Transform t = parent; !ReferenceEquals(t, null); t = t.m_Parent) if (t == this) return;
            Vector3 p = position;
            Quaternion r = rotation;
            Attach(parent);
            position = p;
            rotation = r;
            EngineHost.Refresh(gameObject);
        }

        internal void Attach(Transform parent)
        {
            if (!ReferenceEquals(m_Parent, null)) m_Parent.children.Remove(this);
            m_Parent = parent;
            if (!ReferenceEquals(parent, null)) parent.children.Add(this);
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;
    }
}
