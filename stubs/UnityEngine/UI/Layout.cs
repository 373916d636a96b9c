// Stand-in for Unity's canvas, scroll, mask and layout components (Canvas, CanvasGroup, ScrollRect, Mask, layout groups; Unity engine, not here): settings only, no layout is computed; a ScrollRect moves its content to its normalized position.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_IgnoreParentGroups;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
	}
}

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] RectTransform m_Content;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; ScrollContent(); } }
		public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { m_NormalizedPosition = new Vector2(value, m_NormalizedPosition.y); } }
		public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { m_NormalizedPosition = new Vector2(m_NormalizedPosition.x, value); } }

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

	public class Mask : UIBehaviour { }

	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth = -1f, preferredHeight = -1f;
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public class HorizontalLayoutGroup : LayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, PreferredSize = 2 }
		public FitMode verticalFit = FitMode.Unconstrained;
	}
}
