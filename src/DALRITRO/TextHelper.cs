using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO
{
	/// <summary>
	/// Text set-up that depends on the platform.
	/// </summary>
	public static class TextHelper
	{
		// Small screens get larger letters.
		private const float kMobileFontScale = 1.25f;

		/// <summary>
		/// On phones and tablets, enlarges the text's font size; elsewhere leaves it as it is.
		/// </summary>
		public static void SetMobileFontSize(Text text)
		{
			if (!ApplicationUtility.isMobile)
			{
				return;
			}
			text.fontSize = Mathf.RoundToInt(text.fontSize * kMobileFontScale);
		}
	}
}
