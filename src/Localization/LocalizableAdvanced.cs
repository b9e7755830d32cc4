using System;
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
	/// <summary>
	/// Shows a localized format string with its placeholders filled in, in the Text on the same
	/// object.
	/// </summary>
	public class LocalizableAdvanced : MonoBehaviour
	{
		/// <summary>
		/// A value put into the format string at its index ({0}, {1}, ...).
		/// </summary>
		[Serializable]
		public class Placeholder
		{
			public string value;

			public Placeholder(string value)
			{
				this.value = value;
			}
		}

		[Serializable]
		public class Data
		{
			public string formatKey;
			public Placeholder[] placeholders;
		}

		private Text _text;

		/// <summary>
		/// With no placeholders the localized string is shown as it is.
		/// </summary>
		public void Refresh(Data data)
		{
			if (null == _text)
			{
				_text = GetComponent<Text>();
			}

			if (null == _text)
			{
				return;
			}

			string format = LocalizationManager.I.GetString(data.formatKey);
			Placeholder[] placeholders = data.placeholders;
			if (placeholders == null || placeholders.Length == 0)
			{
				_text.text = format;
				return;
			}

			object[] values = new object[placeholders.Length];
			for (int i = 0; i < placeholders.Length; i++)
			{
				values[i] = placeholders[i].value;
			}

			_text.text = string.Format(format, values);
		}
	}
}
