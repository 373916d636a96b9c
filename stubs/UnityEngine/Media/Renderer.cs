// Stand-in for Unity's Renderer, SpriteRenderer and MeshRenderer (Unity engine, not here): plain state, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// A box at the transform's position, sized by its lossy scale; Unity's bounds come from
        /// the drawn mesh or sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public Material[] materials { get => m_Materials; set => m_Materials = value ?? new Material[0]; }
        public Material[] sharedMaterials { get => materials; set => materials = value; }

        public Material material
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public sealed class MeshRenderer : Renderer { }
}
