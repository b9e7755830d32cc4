using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
	/// <summary>
	/// Shows the localized string of its key in the Text on the same object.
	/// </summary>
	public class Localizable : MonoBehaviour
	{
		[SerializeField]
		private string _key;

		private Text _text;

		/// <summary>
		/// Raised after the text was written again.
		/// </summary>
		public event System.Action refreshed;

		public string key
		{
			get { return _key; }
		}

		private void Start()
		{
			Refresh();
		}

		/// <summary>
		/// A null or empty key clears the text.
		/// </summary>
		public void Refresh(string key)
		{
			_key = key;
			Refresh();
		}

		private void Refresh()
		{
			if (null == _text)
			{
				_text = GetComponent<Text>();
			}

			if (null == _text)
			{
				return;
			}

			_text.text = string.IsNullOrEmpty(_key) ? string.Empty : LocalizationManager.I.GetString(_key);
			refreshed?.Invoke();
		}
	}
}
