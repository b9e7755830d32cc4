using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Shows or hides a canvas group at once: a hidden group is transparent and takes no input.
	/// </summary>
	public static class CanvasUtility
	{
		public static void Show(this CanvasGroup group)
		{
			group.alpha = 1f;
			group.interactable = true;
			group.blocksRaycasts = true;
		}

		public static void Hide(this CanvasGroup group)
		{
			group.alpha = 0f;
			group.interactable = false;
			group.blocksRaycasts = false;
		}
	}
}
