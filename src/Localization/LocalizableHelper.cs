using UnityEngine;

namespace Localization
{
	public static class LocalizableHelper
	{
		/// <summary>
		/// Returns the target's Localizable of type T, adding one when there is none; a non-empty
		/// key is shown at once.
		/// </summary>
		public static T Attach<T>(Component target, string key) where T : Localizable
		{
			T localizable = target.GetComponent<T>();
			if (null == localizable)
			{
				localizable = target.gameObject.AddComponent<T>();
			}

			if (!string.IsNullOrEmpty(key))
			{
				localizable.Refresh(key);
			}

			return localizable;
		}
	}
}
