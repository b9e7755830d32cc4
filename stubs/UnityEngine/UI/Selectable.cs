// Stand-in for the engine's selectable UI controls: values, events and pointer handling work; nothing is drawn and no input is read.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }

		public Sprite pressedSprite { get; set; }

		public Sprite disabledSprite { get; set; }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		private bool interactableValue = true;

		public bool interactable
		{
			get { return this.interactableValue; }
			set { this.interactableValue = value; }
		}

		// Serialized under the engine's name, so a scene's table can set it.
		[SerializeField]
		private Graphic m_TargetGraphic;

		public Graphic targetGraphic
		{
			get { return this.m_TargetGraphic; }
			set { this.m_TargetGraphic = value; }
		}

		public Image image
		{
			get { return this.targetGraphic as Image; }
			set { this.targetGraphic = value; }
		}

		public SpriteState spriteState { get; set; }

		// Interactable unless switched off here or by an enclosing CanvasGroup.
		public virtual bool IsInteractable()
		{
			if (!this.interactableValue)
			{
				return false;
			}
			// Walks every ancestor. Unity stops at a group with ignoreParentGroups set, so a
			// non-interactable group above that point does not block there.
			Transform t = this.transform;
			while (t != null)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!group.interactable)
					{
						return false;
					}
				}
				t = t.parent;
			}
			return true;
		}

		public virtual void Select()
		{
			// Has no alreadySelecting check. Unity returns early while the event system is still
			// busy selecting.
			EventSystem system = EventSystem.current;
			if (system != null)
			{
				system.SetSelectedGameObject(this.gameObject);
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			if (this.IsInteractable() && EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(this.gameObject, eventData);
			}
		}

		// Only the look of the control would change on these; nothing is drawn.
		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		private void Press()
		{
			if (!this.IsActive() || !this.IsInteractable())
			{
				return;
			}
			this.onClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			this.Press();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			this.Press();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool isOnValue;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn
		{
			get { return this.isOnValue; }
			set
			{
				if (this.isOnValue == value)
				{
					return;
				}
				// No ToggleGroup is involved. In Unity, turning a grouped toggle on switches its
				// siblings off.
				this.isOnValue = value;
				this.onValueChanged.Invoke(value);
			}
		}

		private void InternalToggle()
		{
			if (!this.IsActive() || !this.IsInteractable())
			{
				return;
			}
			this.isOn = !this.isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			this.InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			this.InternalToggle();
		}
	}

	public class Slider : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3
		}

		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float minValueField;
		private float maxValueField = 1f;
		private float valueField;
		private bool wholeNumbersField;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public Direction direction { get; set; }

		public float minValue
		{
			get { return this.minValueField; }
			set
			{
				this.minValueField = value;
				this.Set(this.valueField);
			}
		}

		public float maxValue
		{
			get { return this.maxValueField; }
			set
			{
				this.maxValueField = value;
				this.Set(this.valueField);
			}
		}

		public bool wholeNumbers
		{
			get { return this.wholeNumbersField; }
			set
			{
				this.wholeNumbersField = value;
				this.Set(this.valueField);
			}
		}

		public float value
		{
			get { return this.wholeNumbersField ? Mathf.Round(this.valueField) : this.valueField; }
			set { this.Set(value); }
		}

		public float normalizedValue
		{
			get
			{
				if (Mathf.Approximately(this.minValueField, this.maxValueField))
				{
					return 0f;
				}
				return Mathf.InverseLerp(this.minValueField, this.maxValueField, this.value);
			}
			set { this.value = Mathf.Lerp(this.minValueField, this.maxValueField, value); }
		}

		// Clamped to the range (and rounded for whole numbers); listeners hear only real changes.
		private void Set(float input)
		{
			float clamped = Mathf.Clamp(input, Mathf.Min(this.minValueField, this.maxValueField), Mathf.Max(this.minValueField, this.maxValueField));
			if (this.wholeNumbersField)
			{
				clamped = Mathf.Round(clamped);
			}
			if (this.valueField == clamped)
			{
				return;
			}
			this.valueField = clamped;
			this.onValueChanged.Invoke(clamped);
		}
	}

	public class InputField : Selectable
	{
		/// <summary>
		/// A plain value. Unity's setter runs validation and the character limit and raises
		/// onValueChanged.
		/// </summary>
		public string text { get; set; } = string.Empty;
	}
}
