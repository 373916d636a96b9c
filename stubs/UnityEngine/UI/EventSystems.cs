// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem, pointer data; Unity engine, not here): RaycastAll picks the UI graphics under a screen point.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	// UI components live on a RectTransform: adding one to a plain object swaps its Transform.
	[RequireComponent(typeof(RectTransform))]
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;

		// One always exists: made on first use when the scene has none.
		public static EventSystem current
		{
			get
			{
				if (s_Current == null) s_Current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_Current;
			}
			set { s_Current = value; }
		}

		void OnEnable() { s_Current = this; }
		void OnDisable() { if (s_Current == this) s_Current = null; }

		// The UI graphics under the screen point, the last in the hierarchy first: active raycast targets whose rectangle,
		// and that of every Mask above them, holds the point. Screen (0,0) is the lower left corner of the root canvas.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (UI.Graphic g in FindObjectsOfType<UI.Graphic>())
			{
				if (!g.isActiveAndEnabled || !g.raycastTarget) continue;
				RectTransform canvas = null;
				for (Transform t = g.transform; t != null; t = t.parent)
					if (t.GetComponent<Canvas>() != null) canvas = t as RectTransform;
				if (canvas == null) continue;
				Vector3 world = canvas.TransformPoint(eventData.position + canvas.rect.min);
				bool hit = Holds(g.rectTransform, world);
				for (Transform t = g.transform.parent; hit && t != null; t = t.parent)
					if (t.GetComponent<UI.Mask>() != null && t.GetComponent<UI.Mask>().isActiveAndEnabled) hit = Holds(t as RectTransform, world);
				if (hit) raycastResults.Insert(0, new RaycastResult { gameObject = g.gameObject, screenPosition = eventData.position });
			}
		}

		static bool Holds(RectTransform rect, Vector3 world) { return rect != null && rect.rect.Contains(rect.InverseTransformPoint(world)); }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
		public Vector2 screenPosition;
	}
}
