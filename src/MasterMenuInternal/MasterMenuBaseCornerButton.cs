using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// Base of the menu's corner buttons (back, options): one backlight button that is shown,
	/// hidden, locked and unlocked as the active table asks.
	/// </summary>
	public abstract class MasterMenuBaseCornerButton : MonoBehaviour
	{
		[SerializeField] protected UIBacklightButton _buttonBacklight;

		protected MasterMenuController _owner;
		protected MasterMenuTableSlider _tableSlider;

		public UIBacklightButton buttonBacklight { get { return _buttonBacklight; } }

		public virtual void Init(MasterMenuController owner, MasterMenuTableSlider tableSlider)
		{
			_owner = owner;
			_tableSlider = tableSlider;
		}

		public void Show()
		{
			_buttonBacklight.gameObject.SetActive(true);
		}

		/// <summary>
		/// A hidden button is also locked, so it takes no press until the next Unlock.
		/// </summary>
		public void Hide()
		{
			_buttonBacklight.Lock();
			_buttonBacklight.gameObject.SetActive(false);
		}

		public void Lock()
		{
			_buttonBacklight.Lock();
		}

		public void Unlock()
		{
			_buttonBacklight.Unlock();
		}
	}
}
