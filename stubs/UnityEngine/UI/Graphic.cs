// Stand-in for Unity's UI graphics (Graphic, MaskableGraphic, Text, Image, CanvasRenderer, UIVertex; Unity engine, not here): they hold their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
		public Vector2 uv0;
		public Vector2 uv1;
		public Vector4 tangent;
		public static UIVertex simpleVert = new UIVertex
		{
			position = Vector3.zero, normal = new Vector3(0f, 0f, -1f), tangent = new Vector4(1f, 0f, 0f, -1f),
			color = new Color32(255, 255, 255, 255), uv0 = Vector2.zero, uv1 = Vector2.zero
		};
	}

	public sealed class CanvasRenderer : Component { }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		protected static Material s_DefaultUI;
		protected static Texture2D s_WhiteTexture;

		[SerializeField] protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public virtual Material defaultMaterial { get { return s_DefaultUI ??= new Material(Shader.Find("UI/Default")); } }
		public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
		public virtual Texture mainTexture { get { return s_WhiteTexture; } }

		public RectTransform rectTransform
		{
			get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
		}

		/// <summary>
		/// Marking vertices or material dirty queues nothing here, unlike Unity, which registers
		/// the graphic for a rebuild.
		/// </summary>
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
		protected virtual void OnFillVBO(List<UIVertex> vbo) { }
		/// <summary>
		/// Gives the rect unchanged, while Unity snaps it to pixels on a pixel-perfect canvas.
		/// </summary>
		public Rect GetPixelAdjustedRect() { return rectTransform.rect; }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}
}
