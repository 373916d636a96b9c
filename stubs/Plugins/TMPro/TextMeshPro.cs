// Stand-in for the TextMesh Pro plug-in's TextMeshPro component (not here): keeps text, font size and anchor; its bounds grow with the text and the font size (no glyphs are laid out).
using UnityEngine;

namespace TMPro
{
    public enum AnchorPositions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, BaseLine }

    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField] string m_text = string.Empty;
        [SerializeField] float m_fontSize = 36f;
        [SerializeField] AnchorPositions m_anchor = AnchorPositions.Center;

        public string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public AnchorPositions anchor { get { return m_anchor; } set { m_anchor = value; } }

        // Each character is 0.05 x fontSize wide and each line 0.1 x fontSize high, centred on the object.
        public Bounds bounds
        {
            get
            {
                string[] lines = m_text.Split('\n');
                int longest = 0;
                foreach (string l in lines) if (l.Length > longest) longest = l.Length;
                if (longest == 0) return new Bounds(Vector3.zero, Vector3.zero);
                return new Bounds(Vector3.zero, new Vector3(longest * 0.05f * m_fontSize, lines.Length * 0.1f * m_fontSize, 0f));
            }
        }
    }
}
