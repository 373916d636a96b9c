// Stand-in for Unity's canvas, scroll, mask and layout components (Canvas, CanvasGroup, CanvasScaler, ScrollRect, Mask, layout groups; Unity engine, not here): settings only, no layout is computed; a ScrollRect moves its content to its normalized position.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField] int m_SortingOrder;
		[SerializeField] bool m_OverrideSorting;
		[SerializeField] float m_ScaleFactor = 1f;
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
		public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;
		[SerializeField] bool m_IgnoreParentGroups;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
		public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public float matchWidthOrHeight;
		public float scaleFactor = 1f;
	}

	public class ScrollRect : UIBehaviour
	{
		[SerializeField] RectTransform m_Content;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] bool m_Inertia = true;
		[SerializeField] Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
		[NonSerialized] Vector2 m_Velocity;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; ScrollContent(); } }
		public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { m_NormalizedPosition = new Vector2(value, m_NormalizedPosition.y); } }
		public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { m_NormalizedPosition = new Vector2(m_NormalizedPosition.x, value); } }
		public void StopMovement() { m_Velocity = Vector2.zero; }

		// The content moves so that the normalized position's share of it shows in this object's rectangle (the view).
		void ScrollContent()
		{
			RectTransform view = transform as RectTransform;
			if (m_Content == null || view == null) return;
			Vector3[] corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			Vector2 min = view.InverseTransformPoint(corners[0]), size = (Vector2)view.InverseTransformPoint(corners[2]) - min;
			Rect r = view.rect;
			Vector2 to = min;
			if (m_Horizontal && size.x > r.width) to.x = r.xMin - (size.x - r.width) * m_NormalizedPosition.x;
			if (m_Vertical && size.y > r.height) to.y = r.yMin - (size.y - r.height) * m_NormalizedPosition.y;
			m_Content.position += view.TransformPoint(to) - view.TransformPoint(min);
		}
	}

	public class Mask : UIBehaviour
	{
		[SerializeField] bool m_ShowMaskGraphic = true;
		public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
	}

	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout;
		public float minWidth = -1f, minHeight = -1f, preferredWidth = -1f, preferredHeight = -1f, flexibleWidth = -1f, flexibleHeight = -1f;
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment = TextAnchor.UpperLeft;
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
		public bool childForceExpandWidth = true, childForceExpandHeight = true;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing = Vector2.zero;
		public Constraint constraint = Constraint.Flexible;
		public int constraintCount = 2;
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }
		public FitMode horizontalFit = FitMode.Unconstrained;
		public FitMode verticalFit = FitMode.Unconstrained;
	}
}
