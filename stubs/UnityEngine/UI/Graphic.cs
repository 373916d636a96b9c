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

	public sealed class CanvasRenderer : Component
	{
		Color m_Color = Color.white;
		public void SetColor(Color color) { m_Color = color; }
		public Color GetColor() { return m_Color; }
		public void SetAlpha(float alpha) { m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, alpha); }
		public float GetAlpha() { return m_Color.a; }
	}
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
		public CanvasRenderer canvasRenderer
		{
			get { CanvasRenderer r = GetComponent<CanvasRenderer>(); return r != null ? r : gameObject.AddComponent<CanvasRenderer>(); }
		}

		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
		protected virtual void OnFillVBO(List<UIVertex> vbo) { }
		public Rect GetPixelAdjustedRect() { return rectTransform.rect; }

		// Cross-fades end at once: the target lands on the CanvasRenderer.
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			Color c = canvasRenderer.GetColor();
			canvasRenderer.SetColor(new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : c.a));
		}
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
	}

	public abstract class MaskableGraphic : Graphic
	{
		[SerializeField] bool m_Maskable = true;
		public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		[SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
		[SerializeField] bool m_BestFit;
		[SerializeField] int m_MinSize = 10;
		[SerializeField] int m_MaxSize = 40;
		[SerializeField] bool m_RichText = true;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }
		public int resizeTextMinSize { get { return m_MinSize; } set { m_MinSize = value; } }
		public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
		public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		[SerializeField] Sprite m_Sprite;
		[SerializeField] Type m_Type = Type.Simple;
		[SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
		[SerializeField] float m_FillAmount = 1f;
		[SerializeField] bool m_FillClockwise = true;
		[SerializeField] bool m_PreserveAspect;
		[System.NonSerialized] Sprite m_OverrideSprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
		public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
	}
}
