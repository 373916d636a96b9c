// Stand-in for Unity's UI controls (Selectable, Button, Toggle, InputField, Slider, Scrollbar; Unity engine, not here): values and events, plus Press/Type for a simulated tap or typed entry.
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

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; m_OnValueChanged.Invoke(value); }
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[SerializeField] int m_CharacterLimit;
		[SerializeField] SubmitEvent m_EndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChange = new OnChangeEvent();
		[NonSerialized] bool m_Focused;
		static InputField s_Focused;

		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
				if (v == m_Text) return;
				m_Text = v;
				m_OnValueChange.Invoke(v);
			}
		}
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
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public float value { get { return m_Value; } set { Set(value); } }

		void Set(float v)
		{
			v = Mathf.Clamp(v, m_MinValue, m_MaxValue);
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (v == m_Value) return;
			m_Value = v;
			m_OnValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] Direction m_Direction = Direction.LeftToRight;
		[SerializeField] float m_Value;
		[SerializeField] int m_NumberOfSteps;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

		public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				if (v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}
}
