using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
	/// <summary>
	/// Shows a format string, filled with the localized strings of the given keys, in the Text on
	/// the same object.
	/// </summary>
	public class LocalizableFormat : MonoBehaviour
	{
		private Text _text;

		/// <summary>
		/// The format is used as it is; each key's localized string goes in at its index ({0},
		/// {1}, ...).
		/// </summary>
		public void Refresh(string format, params string[] keys)
		{
			if (null == _text)
			{
				_text = GetComponent<Text>();
			}

			if (null == _text)
			{
				return;
			}

			LocalizationManager manager = LocalizationManager.I;
			object[] values = new object[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				values[i] = manager.GetString(keys[i]);
			}

			_text.text = string.Format(format, values);
		}
	}
}
