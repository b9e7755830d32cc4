using UnityEngine;
using UnityEngine.UI;

namespace SC.UI
{
	/// <summary>
	/// The previous and next buttons of a spinner: each is usable only while there is a value to
	/// step to on its side.
	/// </summary>
	public class CoupleSpinnerButtonsController : MonoBehaviour
	{
		[SerializeField]
		private Selectable _previousButton;

		[SerializeField]
		private Selectable _nextButton;

		/// <summary>
		/// A cyclic spinner always has a neighbour, so both buttons stay usable.
		/// </summary>
		public void CheckButtons(int index, int min, int max, bool isCyclic)
		{
			_previousButton.interactable = isCyclic || index > min;
			_nextButton.interactable = isCyclic || index < max;
		}
	}
}
