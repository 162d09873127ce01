// Stand-in for the Unity engine: uGUI controls as data; the player clicks buttons and types into input fields.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		// Like Unity: a CanvasGroup above with interactable off disables the control.
		public virtual bool IsInteractable()
		{
			if (!interactable)
			{
				return false;
			}
			for (var t = transform; t != null; t = t.parent)
			{
				foreach (var group in t.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !group.interactable)
					{
						return false;
					}
				}
			}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject);
			}
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// What a left click does: nothing while inactive or not interactable.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// eventData is ignored here, so any pointer button clicks the button; Unity's Button
			// only responds to the left button.
			if (IsActive() && IsInteractable())
			{
				onClick.Invoke();
			}
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		public float minValue;
		public float maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField]
		float m_Value;

		/// <summary>
		/// This stub's value has no getter, unlike Unity's Slider, where value can be read as well
		/// as set.
		/// </summary>
		public float value
		{
			set
			{
				float v = Mathf.Clamp(value, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
				if (v == m_Value)
				{
					return;
				}
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}

		public float normalizedValue
		{
			set { this.value = Mathf.Lerp(minValue, maxValue, value); }
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public int characterLimit;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChange = new OnChangeEvent();
		[SerializeField]
		string m_Text = "";
		bool m_Focused;

		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (characterLimit > 0 && value.Length > characterLimit)
				{
					value = value.Substring(0, characterLimit);
				}
				if (value == m_Text)
				{
					return;
				}
				m_Text = value;
				onValueChange.Invoke(m_Text);
			}
		}

		public bool isFocused
		{
			get { return m_Focused; }
		}

		public void ActivateInputField()
		{
			if (IsActive() && IsInteractable())
			{
				m_Focused = true;
			}
		}

		// Ends editing like Return or losing the selection: onEndEdit gets the text.
		public void DeactivateInputField()
		{
			if (!m_Focused)
			{
				return;
			}
			m_Focused = false;
			onEndEdit.Invoke(m_Text);
		}

		protected virtual void OnDisable()
		{
			DeactivateInputField();
		}

		public override void OnSelect(BaseEventData eventData)
		{
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
		}

		// The player's `type`: select the field, replace its text (onValueChange), press Return (onEndEdit).
		internal bool Type(string value)
		{
			if (!IsActive() || !IsInteractable())
			{
				return false;
			}
			Select();
			ActivateInputField();
			text = value;
			DeactivateInputField();
			return true;
		}
	}
}
