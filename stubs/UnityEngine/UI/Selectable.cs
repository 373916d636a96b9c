// Stand-in for Unity's UI controls (Selectable, Button, InputField, Slider, Scrollbar; Unity engine, not here): values and events, plus Press/Type for a simulated tap or typed entry.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		// Interactable unless switched off here or by an enclosing CanvasGroup.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					stop |= g.ignoreParentGroups;
				}
				if (stop) break;
			}
			return true;
		}

		public virtual void Select() { }

		// A user action: only on an active, enabled, interactable control; a throwing handler is logged, as the engine does.
		protected bool UserAction(Action action)
		{
			if (!IsActive() || !IsInteractable()) return false;
			try { action(); } catch (Exception e) { Debug.LogException(e); }
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		// Stand-in: a tap. Returns false (and does nothing) when the button cannot be pressed.
		public bool Press() { return UserAction(() => { InputField.EndFocusedEdit(this); m_OnClick.Invoke(); }); }
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[SerializeField] SubmitEvent m_EndEdit = new SubmitEvent();
		[NonSerialized] bool m_Focused;
		static InputField s_Focused;

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public SubmitEvent onEndEdit { get { return m_EndEdit; } set { m_EndEdit = value; } }

		public void ActivateInputField() { if (IsActive() && IsInteractable()) { m_Focused = true; s_Focused = this; } }
		public override void Select() { ActivateInputField(); }

		// Stand-in: a press on another control takes the focus from the field being edited, which ends its edit (as the engine's deselect does).
		internal static void EndFocusedEdit(Selectable pressed)
		{
			InputField field = s_Focused;
			s_Focused = null;
			if (field == null || field == pressed || !field.m_Focused) return;
			field.m_Focused = false;
			field.m_EndEdit.Invoke(field.m_Text);
		}

		// Stand-in: the user types text into the field and ends the edit. Returns false when the field takes no input.
		public bool Type(string text)
		{
			return UserAction(() =>
			{
				m_Focused = true;
				this.text = text;
				m_Focused = false;
				m_EndEdit.Invoke(m_Text);
			});
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;

		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public float value { get { return m_Value; } set { Set(value); } }

		void Set(float v) { m_Value = Mathf.Clamp(v, 0f, m_MaxValue); }
	}

	public class Scrollbar : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		[SerializeField] Direction m_Direction = Direction.LeftToRight;
		[SerializeField] float m_Value;

		public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}
}
