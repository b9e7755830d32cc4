using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// GameObject helpers.
	/// </summary>
	public static class GameObjectUtility
	{
		/// <summary>
		/// Makes sure the object's components have had Awake: an inactive object is switched on
		/// and straight back off, which wakes its components and leaves it inactive.
		/// </summary>
		public static void AssureAwake(this GameObject gameObject)
		{
			if (gameObject.activeSelf)
			{
				return;
			}
			gameObject.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
