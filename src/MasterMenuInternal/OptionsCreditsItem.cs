using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// A credits line that can be navigated to: its backlight's show and hide run the line's
	/// effects.
	/// </summary>
	public class OptionsCreditsItem : MonoBehaviour
	{
		[SerializeField] private BaseBacklight _backlight;
		[SerializeField] private OptionsCreditsItemEffector[] _effectors;

		public BaseBacklight backlight
		{
			get { return _backlight; }
		}

		private void Awake()
		{
			for (int i = 0; i < _effectors.Length; i++)
			{
				_effectors[i].Init();
			}

			_backlight.onShow += OnBacklightShow;
			_backlight.onHide += OnBacklightHide;
		}

		private void OnDestroy()
		{
			_backlight.onShow -= OnBacklightShow;
			_backlight.onHide -= OnBacklightHide;
		}

		private void OnBacklightShow()
		{
			for (int i = 0; i < _effectors.Length; i++)
			{
				_effectors[i].OnItemShown();
			}
		}

		private void OnBacklightHide()
		{
			for (int i = 0; i < _effectors.Length; i++)
			{
				_effectors[i].OnItemHidden();
			}
		}
	}
}
