// Stand-in for Unity's Collider, BoxCollider and BoxCollider2D (Unity engine, not here): plain state, no physics.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;
        [SerializeField] private Vector3 m_Center;

        public Vector3 size { get => m_Size; set => m_Size = value; }
        public Vector3 center { get => m_Center; set => m_Center = value; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(m_Center),
                    new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)));
            }
        }
    }

    public sealed class BoxCollider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);
        [SerializeField] private Vector2 m_Offset;

        public Vector2 size { get => m_Size; set => m_Size = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Vector2 center { get => m_Offset; set => m_Offset = value; }
    }
}
