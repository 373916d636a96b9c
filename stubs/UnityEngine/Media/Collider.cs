// Stand-in for Unity's Collider, BoxCollider and BoxCollider2D (Unity engine, not here): plain state, no physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;
        [SerializeField] private Vector3 m_Center;

        public Vector3 size { get => m_Size; set => m_Size = value; }
        public Vector3 center { get => m_Center; set => m_Center = value; }
    }

    /// <summary>
    /// Unity derives BoxCollider2D from Collider2D; here it is a Behaviour and not a Collider.
    /// </summary>
    public sealed class BoxCollider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);
        [SerializeField] private Vector2 m_Offset;

        public Vector2 size { get => m_Size; set => m_Size = value; }
        public Vector2 center { get => m_Offset; set => m_Offset = value; }
    }
}
