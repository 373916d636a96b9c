// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem, pointer data; Unity engine, not here): no raycasting, RaycastAll finds nothing.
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

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
		public float distance;
		public Vector2 screenPosition;
	}
}
