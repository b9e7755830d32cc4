using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SC.UI
{
	/// <summary>
	/// A selectable that shows its pressed look while held, for keys that are pressed and released
	/// rather than clicked; a press raises onPress.
	/// </summary>
	public class PressButton : Selectable
	{
		[UnityEngine.SerializeField]
		private UnityEvent _onPress = new UnityEvent();

		public UnityEvent onPress
		{
			get { return this._onPress; }
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			base.OnPointerDown(eventData);

			if (eventData.button == PointerEventData.InputButton.Left && this.IsInteractable())
			{
				this._onPress.Invoke();
			}
		}
	}
}
