using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace SC.UI
{
	/// <summary>
	/// Reports through onHold when a pointer starts (true) and stops (false) holding it.
	/// </summary>
	public class HoldButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[Serializable]
		public class ButtonHoldEvent : UnityEvent<bool>
		{
		}

		[SerializeField]
		private ButtonHoldEvent _onHold = new ButtonHoldEvent();

		public ButtonHoldEvent onHold
		{
			get { return _onHold; }
			set { _onHold = value; }
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			_onHold.Invoke(true);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_onHold.Invoke(false);
		}
	}
}
